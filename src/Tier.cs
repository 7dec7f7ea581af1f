/*
 * Shows a stack of "gift-drop" children with two text meshes for a product's title and price.
 * Start finds the packs, sorts them bottom to top, styles each by its place in the stack, stores
 * their positions and hides the object. add restores those positions, shows the object and may
 * start repeating glamour effects. remove stops them, plays dust and a sound and hides it again.
 * While disabled is set, setProduct, add and remove do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tier : MonoBehaviour {

	public Color colorShadow;

	private List<Transform> _packs = new List<Transform>();

	private Transform _text1;
	private Transform _text2;

	private TextMesh _text1Mesh;
	private TextMesh _text2Mesh;

	[HideInInspector]
	public bool disabled = false;

	public Vector3 packScale = new Vector3(1.4f,1.4f,1);

	public bool useGlamour = true;

	private Vector3 _text1StartPos;
	private Vector3 _text2StartPos;
	private Vector3 _textStartOffset;

	private Transform _textFollowPack;

	private Vector3[] _packsStartPositions;

	private float _colliderScale = 0.2f;

	public void Start() {

		_text1 = transform.Find("text-1");
		_text2 = transform.Find("text-2");

		_text1StartPos = _text1.position;
		_text2StartPos = _text2.position;

		_text1Mesh = _text1.gameObject.GetComponent<TextMesh>();
		_text2Mesh = _text2.gameObject.GetComponent<TextMesh>();

		_textStartOffset = _text2StartPos - _text1StartPos;

		_packs = getPacks();
		stylePacks();

		// After the ascending sort by y, the last entry is the highest pack, which the text
		// follows.
		_textFollowPack = _packs[_packs.Count - 1];

		gameObject.SetActive(false);
	
	}

	public void setProduct(Product product) {

		if(disabled) {return;}
		if(product == null) {return;}

		// The title is uppercased before the replacement, so only the uppercase suffix is removed.
		_text1Mesh.text = product.getTitle().ToUpper().Replace(" (DADDY LONG LEGS)", string.Empty);
		_text2Mesh.text = product.getPrice().ToUpper();

	}

	public void add() {

		if(disabled) {return;}

		resetPacks();
		// Called directly so the text is placed before the object becomes visible.
		Update();

		gameObject.SetActive(true);

		if(useGlamour) {
			InvokeRepeating("glamour", 0.5f, 0.5f);
		}


	}

	public virtual void remove() {

		if(disabled) {return;}

		CancelInvoke("glamour");

		DustManager.script.addDust(_textFollowPack.position, Dust.SCALE_UNWRAP ,Statics.script.layerIdUI, 8, 1);
		SoundEffects.script.play(SoundEffects.script.explosion, 0.6f, false);

		gameObject.SetActive(false);
	}

	public void Update() {

		// Text never drops below its start height, e.g. start y 2 with the pack at 3.5 puts text-1
		// at 3.5. text-2 keeps its original offset from text-1.
		_text1.position = new Vector3(_text1.position.x, Mathf.Max(_text1StartPos.y, _textFollowPack.position.y), _text1.position.z);
		_text2.position = _text1.position + _textStartOffset;

	}

	protected void disablePacks() {

		for(int i=0, totI= _packs.Count; i < totI; i++) {
			_packs[i].gameObject.SetActive(false);
		}

	}

	private void glamour() {

		// Skips about half the calls. The index is clamped because Random.value can return exactly
		// 1.
		if(Random.value < 0.5f) {return;}

		Transform pick = _packs[Mathf.Min(Mathf.FloorToInt(_packs.Count * Random.value), _packs.Count - 1)];

		GlamourManager.script.addGlamour(pick.position, 1, 1, GlamourManager.script.prefabGlamour1);

	}

	private void resetPacks() {

		Transform pack = null;


		for(int i=0, totI = _packs.Count; i < totI; i++) {
			pack = _packs[i];
			pack.position = _packsStartPositions[i];
		}

	}

	private void stylePacks() {

		Transform pack = null;

		int tot = _packs.Count;
		float pr = 0;

		_packsStartPositions = new Vector3[tot];

		for(int i=0; i < tot; i++) {

			// pr runs from 0 to 1 along the stack; with 3 packs it is 0, 0.5 and 1, with one it is 0.
			pr = tot > 1 ? 1f/(tot-1) * i : 0;

			pack = _packs[i];

			// pr 0 gives radius 0.5, pr 1 gives 0.7. Color moves toward colorShadow and scale
			// toward packScale as pr rises. Lower packs get a higher sortingOrder and draw in
			// front.
			pack.gameObject.GetComponent<CircleCollider2D>().radius = 0.5f + _colliderScale * pr;

			pack.renderer.material.color = Color.Lerp(pack.renderer.material.color, colorShadow, pr);
			pack.renderer.sortingOrder = 100 - i;
			pack.localScale = Vector3.Lerp(Vector3.one, packScale, pr);

			// Recorded after styling. resetPacks restores these positions on each add.
			_packsStartPositions[i] = pack.position;

		}

	}

	private List<Transform> getPacks() {

		int tot = transform.childCount;
		Transform child = null;

		List<Transform> list = new List<Transform>();

		for(int i=0; i < tot; i++) {
			child = transform.GetChild(i);
			if(child.name == "gift-drop") {
				list.Add(child);
			}
		}

		// The comparer never returns 0. It puts the lowest y first.
		list.Sort((trans1, trans2) => {
			if(trans1.position.y < trans2.position.y) {
				return -1;
			} else {
				return 1;
			}
		});

		return list;
	}

}
