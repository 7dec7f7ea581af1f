/*
 * Tests how accessories attach to rig bones chosen by the rig's name and keep their own offset.
 * Tests that accessories draw at alpha 0.3 until the used gift counts win them, and that the
 * multiple accessory pools, reuses and destroys its parts. Also checks pose order, the gift
 * offer's pack styling, text and removal effects, Facebook share URL escaping, the <br>
 * replacement, the pixel effect's shader values and the platform presets copied into
 * SettingsDaddy's statics. Helpers build bones by path, accessories inside Frames.Load, and save
 * data counts.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static SettingsDaddy;

public class ViewTests : World
{
	/// <summary>
	/// Reaches the non-public OnRenderImage method and material property through reflection.
	/// </summary>
	const BindingFlags NP = BindingFlags.Instance | BindingFlags.NonPublic;

	/// <summary>
	/// Writes the used regular and golden gift counts into the system save data. init runs only
	/// while system is null, so a second call in the same test writes to the same store.
	/// </summary>
	static void won(int regular, int golden)
	{
		var m = SaveDataManager.getInstance();
		if (m.system == null) m.init();
		m.system.setInt("gifts_regular_used", regular);
		m.system.setInt("gifts_golden_used", golden);
	}

	/// <summary>
	/// Walks the slash-separated path, reusing a child with the same name or creating one at local
	/// (1,1,0). Each created level therefore adds one unit in x and y, so a three-level path from
	/// an origin root ends at (3,3,0).
	/// </summary>
	static Transform bone(Transform t, string path)
	{
		foreach (string n in path.Split('/'))
		{
			Transform c = t.Find(n);
			if (c == null) { c = new GameObject(n).transform; c.parent = t; c.localPosition = new Vector3(1, 1, 0); }
			t = c;
		}
		return t;
	}

	/// <summary>
	/// Builds the accessory inside Frames.Load, giving it a Renderer, its serverId and a local x
	/// offset in the same callback.
	/// </summary>
	static T acc<T>(string id, float x = 0) where T : Accessory, new()
	{
		T a = null;
		Frames.Load(() => { var g = new GameObject("acc"); g.AddComponent<Renderer>(); a = g.AddComponent<T>(); a.serverId = id; g.transform.localPosition = new Vector3(x, 0, 0); });
		return a;
	}

	/// <summary>
	/// Locked accessories are expected at alpha 0.3 and won ones at 1.
	/// </summary>
	static float alpha(Component c) { return c.renderer.material.color.a; }

	static Transform child(Component p, string name, float y)
	{
		var t = new GameObject(name).transform;
		t.parent = p.transform;
		t.localPosition = new Vector3(0, y, 0);
		return t;
	}

	[Fact]
	public void AccessoriesFollowTheirBoneKeepingTheirOffsetAndAreFadedUntilWon()
	{
		won(1, 0);
		Transform daddy = new GameObject("daddy").transform;
		Transform head = bone(daddy, "char-body/head/acc-head-pos"), shin = bone(daddy, "char-leg-left-2/acc-leg-pos");
		var hat = acc<AccessoryHead>("item-02", 0.5f);
		var sock = acc<AccessoryLeg>("item-01", 0.2f);
		sock.legType = AccessoryLeg.LegTypes.LEFT_LOWER;
		hat.parseItem(daddy);
		sock.parseItem(daddy);
		Assert.Same(head, hat.transform.parent);
		Assert.Same(shin, sock.transform.parent);
		daddy.position = new Vector3(0, 2, 0);
		// The head bone is three created levels deep, at (3,3,0). Raising daddy to y 2 moves it to
		// (3,5,0), and the hat's kept 0.5 x offset gives (3.5,5,0).
		Assert.Equal(new Vector3(3.5f, 5, 0), hat.transform.position);
		// With one regular gift used, item-01 (the sock) shows as won while item-02 (the hat) is
		// still faded.
		Assert.Equal(0.3f, alpha(hat));
		Assert.Equal(1f, alpha(sock));
	}

	[Fact]
	public void EachRigNamesItsBonesAndAnUnknownRigKeepsTheLastBone()
	{
		// An empty serverId is treated as won, as the gift test asserts.
		var leg = acc<AccessoryLeg>("");
		var hat = acc<AccessoryHead>("");
		Action<Accessory, string, string> follows = (a, rig, path) =>
		{
			Transform r = new GameObject(rig).transform, b = bone(r, path);
			a.parseItem(r);
			Assert.Same(b, a.transform.parent);
		};
		// The horse rig is used with the leg type still at its default.
		follows(leg, "horse", "leg-2-1-graphic/acc-leg-pos");
		leg.legType = AccessoryLeg.LegTypes.LEFT_LOWER;
		follows(leg, "animation-daddy", "leg-left-1/leg-left-2/acc-leg-pos");
		leg.legType = AccessoryLeg.LegTypes.RIGHT_LOWER;
		follows(leg, "horse-mirror", "head/leg-right-1/leg-right-2/acc-leg-pos");
		follows(hat, "animation-horse", "head/acc-head-pos");
		Transform last = hat.transform.parent;
		// A rig name that none of the cases match leaves the accessory under the bone it last
		// followed.
		hat.parseItem(new GameObject("cat").transform);
		Assert.Same(last, hat.transform.parent);
	}

	[Fact]
	public void GiftsRegularAndGoldenWinItemsInOrderAndReenablingDecidesTheLockAfresh()
	{
		// Adding one golden gift to the one regular gift makes item-02 won. An unknown id and
		// item-03 stay faded.
		won(1, 1);
		Assert.Equal(1f, alpha(acc<Accessory>("item-02")));
		Assert.Equal(1f, alpha(acc<Accessory>("")));
		Assert.Equal(0.3f, alpha(acc<Accessory>("unknown")));
		var a = acc<Accessory>("item-03");
		Assert.Equal(0.3f, alpha(a));
		// The lock is decided again on re-enable: with a second golden gift recorded while the
		// accessory is inactive, item-03 comes back at alpha 1.
		a.gameObject.SetActive(false);
		won(1, 2);
		a.gameObject.SetActive(true);
		Assert.Equal(1f, alpha(a));
	}

	[Fact]
	public void AMultipleAccessoryTakesItsPartsFromThePoolReusesThemAndDestroysThem()
	{
		won(0, 0);
		var prefab = Frames.Prefab(new GameObject("bow"));
		prefab.AddComponent<Renderer>();
		prefab.AddComponent<AccessoryHead>();
		prefab.transform.localPosition = new Vector3(0.2f, 0, 0);
		Transform daddy = new GameObject("daddy").transform, head = bone(daddy, "char-body/head/acc-head-pos");
		AccessoryMultiple multi = null;
		Frames.Load(() => { multi = add<AccessoryMultiple>("bows"); multi.serverId = "item-03"; multi.prefabAccessories.Add(prefab); });
		multi.parseItem(daddy);
		// The first part is placed under the head bone, keeps the prefab's 0.2 local x, and is
		// faded because no gifts are used.
		PoolItem part = head.GetChild(0).GetComponent<PoolItem>();
		Assert.Equal(0.2f, part.transform.localPosition.x);
		Assert.Equal(0.3f, alpha(part));
		// Disabling the multiple accessory also deactivates the parts it placed.
		multi.gameObject.SetActive(false);
		Assert.False(part.gameObject.activeSelf);
		multi.gameObject.SetActive(true);
		part.transform.localPosition = Vector3.zero;
		// Parsing again after re-enabling reuses the same part rather than adding a child, and
		// resets its local x back to 0.2.
		multi.parseItem(daddy);
		Assert.Equal(1, head.childCount);
		Assert.True(part.gameObject.activeSelf);
		Assert.Equal(0.2f, part.transform.localPosition.x);
		// Parsing while the first part is active takes a second part, which is also faded.
		multi.parseItem(daddy);
		PoolItem second = head.GetChild(1).GetComponent<PoolItem>();
		Assert.Equal(0.3f, alpha(second));
		UnityEngine.Object.Destroy(multi.gameObject);
		// 0.1 s is three frames, after which both parts compare as destroyed.
		seconds(0.1f);
		Assert.False(part);
		Assert.False(second);
	}

	[Fact]
	public void PosesPlayInTheOrderTheirAnimationListsThem()
	{
		foreach (var g in new[] { new GameObject("daddy"), new GameObject("horse") }) g.AddComponent<Animation>();
		GameObject.Find("daddy").AddComponent<AnimationDaddy>();
		GameObject.Find("horse").AddComponent<AnimationHorse>();
		seconds(30);
		// Keeps the printed lines that contain the word, trims them, drops their first 11
		// characters, and joins the first n results with commas.
		Func<string, int, string> poses = (w, n) => string.Join(",", printed.Split('\n').Where(l => l.Contains(w)).Select(l => l.Trim().Substring(11)).Take(n));
		Assert.Equal("DaddyPoseHead1,DaddyPoseLegs1,DaddyPoseLegs2,DaddyPoseLegs3,DaddyPoseLegs4", poses("Daddy", 5));
		Assert.Equal("HorsePoseLegs1,HorsePoseLegs2,HorsePoseLegs3", poses("Horse", 3));
	}

	[Fact]
	public void GiftOfferStylesItsPacksTextFollowsTheTopAndRemoveGivesDustAndASound()
	{
		Frames.Load(() => add<Statics>("statics").cameraUI = add<Camera>("cam"));
		add<SoundEffects>("sfx").explosion = AudioClip.Create("explosion", 22050, 1, 44100, false);
		var dust = Frames.Prefab(new GameObject("dust"));
		dust.AddComponent<Dust>();
		add<DustManager>("dm").prefabDust = dust;
		TierAds tier = null;
		Transform[] packs = new Transform[3];
		Transform t1 = null, hint = null;
		Frames.Load(() =>
		{
			tier = add<TierAds>("tier");
			tier.useGlamour = false;
			tier.colorShadow = new Color(0, 0, 0);
			for (int i = 0; i < 3; i++)
			{
				// The packs sit at local y 1, -1 and 0. The styling is expected to follow height,
				// with the lowest pack in front.
				packs[i] = child(tier, "gift-drop", new[] { 1, -1, 0 }[i]);
				packs[i].gameObject.AddComponent<Renderer>();
				packs[i].gameObject.AddComponent<CircleCollider2D>();
			}
			(t1 = child(tier, "text-1", 0.5f)).gameObject.AddComponent<TextMesh>();
			child(tier, "text-2", -0.5f).gameObject.AddComponent<TextMesh>();
			(hint = child(tier, "max-reached", 2)).gameObject.AddComponent<HintMessage>();
			hint.gameObject.SetActive(false);
		});
		Frames.Run(1f / 30f);
		Func<Transform, string> style = p => FormattableString.Invariant(
			$"{p.renderer.sortingOrder} {p.localScale.x:0.00} {p.GetComponent<CircleCollider2D>().radius:0.00} {p.renderer.material.color.r:0.00}");
		// From the lowest pack upward, sorting order falls by 1, scale rises by 0.2, collider
		// radius by 0.1, and red drops by 0.5. That gives 100/1.00/0.50/1.00, then
		// 99/1.20/0.60/0.50, then 98/1.40/0.70/0.00.
		Assert.Equal("100 1.00 0.50 1.00", style(packs[1]));
		Assert.Equal("99 1.20 0.60 0.50", style(packs[2]));
		Assert.Equal("98 1.40 0.70 0.00", style(packs[0]));
		Assert.False(tier.gameObject.activeSelf);

		tier.setProduct(new Product("Golden Gift", "1.99 eur"));
		tier.add();
		tier.displayMaxReached();
		Func<string, string> text = n => tier.transform.Find(n).GetComponent<TextMesh>().text + tier.transform.Find(n).position.y;
		// Product name and price are shown upper-cased. The two text lines sit at y 1 and y 0 once
		// the tier is shown.
		Assert.Equal("GOLDEN GIFT1", text("text-1"));
		Assert.Equal("1.99 EUR0", text("text-2"));
		Assert.True(hint.gameObject.activeSelf);
		// After the top pack is moved to y -3, one frame brings text-1 to y 0.5.
		packs[0].position = new Vector3(0, -3, 0);
		Frames.Run(1f / 30f);
		Assert.Equal(0.5f, t1.position.y);

		// Removing the tier plays the explosion at volume 0.6 and hides both the hint and the
		// tier. It also spawns dust on layer 5 within 0.5 of y -3, where the top pack was moved.
		tier.remove();
		Assert.Contains("Sound: explosion at volume 0.6", printed);
		Assert.False(hint.gameObject.activeSelf);
		Assert.False(tier.gameObject.activeSelf);
		GameObject d, puff = null;
		int n = 0;
		// Each found clone is renamed so the next Find returns a different one. Eight clones are
		// expected.
		while ((d = GameObject.Find("dust(Clone)")) != null)
		{
			Assert.True(Math.Abs(d.transform.position.y + 3) <= 0.5f && d.layer == 5);
			d.name = "puff";
			puff = d;
			n++;
		}
		Assert.Equal(8, n);
		// 1.1 s is 33 frames, after which the dust is expected to be gone.
		seconds(1.1f);
		Assert.False(puff);
		tier.add();
		// Showing the tier again puts the moved pack back at y 1.
		Assert.Equal(1f, packs[0].position.y);
	}

	[Fact]
	public void FacebookShareOpensTheFeedDialogWithEscapedValues()
	{
		// Each value is escaped in the URL: '#' becomes %23, '&' becomes %26, '%' becomes %25, and
		// a space becomes '+'.
		FBShare.share("site#1", "p&q", "My Game", "a b", "100%", "r#2", "42");
		Assert.Contains("Open URL: http://www.facebook.com/dialog/feed?app_id=42&link=site%231&picture=p%26q&name=My+Game&caption=a+b&description=100%25&redirect_uri=r%232\n", printed);
	}

	[Fact]
	public void LineBreakMarkersBecomeNewLinesAtStart()
	{
		var label = add<TextMesh>("label");
		label.text = "a<br>b<br>c";
		label.gameObject.AddComponent<MeshBreaker>();
		// A MeshBreaker with no TextMesh runs in the same frame and must not stop the label's
		// replacement.
		add<MeshBreaker>("no-label");
		Frames.Run(1f / 30f);
		Assert.Equal("a\nb\nc", label.text);
	}

	[Fact]
	public void PixelEffectGivesTheShaderThePixelSizeAndBlitsTheImage()
	{
		var p = add<Pixelated>("cam");
		p.shader = Shader.Find("Hidden/Pixelated");
		p.pixelWidth = 8;
		p.pixelHeight = 4;
		typeof(Pixelated).GetMethod("OnRenderImage", NP).Invoke(p, new object[] { new RenderTexture { name = "src" }, new RenderTexture { name = "dst" } });
		var m = (Material)typeof(ImageEffectBase).GetProperty("material", NP).GetValue(p);
		Assert.Equal(8f, m.GetFloat("_PixelWidth"));
		Assert.Equal(4f, m.GetFloat("_PixelHeight"));
		Assert.Contains("Blit src -> dst with Hidden/Pixelated, pass 0", printed);
	}

	/// <summary>
	/// Sets every flag to true and the drop rates to 3 and 2, then lets OnValidate apply the
	/// platform preset. Returns the static copies as one space-separated string.
	/// </summary>
	static string settings(Platform platform)
	{
		Frames.Load(() =>
		{
			var s = add<SettingsDaddy>("settings");
			s.currentPlatform = platform;
			foreach (string f in "useAds useInAppPurchase useRateOurApp useLocalPush showMerchandiseButton allCostumesAvailable".Split(' '))
				setField(s, f, true);
			setField(s, "dropRateChance", 3f);
			setField(s, "goldenDropRateChance", 2f);
			s.OnValidate();
		});
		return string.Join(" ", USE_ADS, USE_IAP, USE_RATEOURAPP, USE_LOCAL_PUSH,
			SHOW_MERCHANDISE_BTN, ALL_COSTUMES_AVAILABLE, DROP_RATE_SCALE, GOLDEN_DROP_RATE_SCALE,
			IsPlatform(platform), IsPlatform(Platform.iOS));
	}

	[Fact]
	public void SettingsTakeThePlatformPresetIntoTheStaticCopies()
	{
		// Website turns every flag off with rates of 1. Android turns on everything except all
		// costumes, with rates of 1. CustomDebugSettings keeps the values as set. IsPlatform(iOS)
		// is False in every case.
		Assert.Equal("False False False False False False 1 1 True False", settings(Platform.Website));
		Assert.Equal("True True True True True False 1 1 True False", settings(Platform.Android));
		Assert.Equal("True True True True True True 3 2 True False", settings(Platform.CustomDebugSettings));
	}
}
