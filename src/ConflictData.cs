/// <summary>
/// One key whose local (old) and cloud (new) values may differ.
/// </summary>
public class ConflictData
{
    public string key;
    public object oldValue;
    public object newValue;

    public ConflictData(string key, object oldValue, object newValue)
    {
        this.key = key;
        this.oldValue = oldValue;
        this.newValue = newValue;
    }
}
