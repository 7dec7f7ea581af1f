/// <summary>
/// An item of the store, as the store describes it.
/// </summary>
public class Product
{
	private string _title;
	private string _price;

	public Product(string title, string price)
	{
		_title = title;
		_price = price;
	}

	public string getTitle()
	{
		return _title;
	}

	public string getPrice()
	{
		return _price;
	}
}
