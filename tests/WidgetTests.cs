/*
 * Checks widget behaviours in isolation. Each test builds bare GameObjects, attaches the component
 * under test plus any named child widgets through Child, steps frames with Engine.Step, and reads
 * transforms, sprites, colours or label text. No town or server is involved: each widget sees only
 * what the test wires up. Timed checks assume 30 frames a second, as the rotation and particle
 * tests show. The AutoScale test changes the screen size and restores it in finally, so the tests
 * after it see the original size.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs of the widgets area: each widget behaviour on an object of its own, run frame by frame.
public class WidgetTests : GameTest
{
	// Counts the messages that reach its object.
	class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Rises by one per OnLongpress message, so the tests can count how many long presses
		/// fired.
		/// </summary>
		public int iLongpress;
		void OnLongpress() { iLongpress++; }
	}

	/// <summary>
	/// Returns the added component; the named child lets checks such as NineBox's find parts with
	/// Transform.Find.
	/// </summary>
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	[Fact]
	public void LongpressSendsOnLongpressOnlyWhenHeldStill()
	{
		GameObject go = new GameObject("Slot");
		go.AddComponent<Longpress>();
		Receiver r = go.AddComponent<Receiver>();
		// One step lets the widget initialise before any press arrives.
		Engine.Step();

		go.SendMessage("OnPress", true);
		Engine.Step(20);
		Assert.Equal(1, r.iLongpress);

		go.SendMessage("OnPress", true);
		Engine.Step(10);
		// Releasing after ten frames cancels the press, so the twenty frames that follow add no
		// fire.
		go.SendMessage("OnPress", false);
		Engine.Step(20);
		Assert.Equal(1, r.iLongpress);

		go.SendMessage("OnPress", true);
		// A 5-unit drag during the press cancels it as well.
		go.SendMessage("OnDrag", new Vector2(5, 0));
		Engine.Step(20);
		Assert.Equal(1, r.iLongpress);
	}

	[Fact]
	public void ImageButton3SwitchesSpritesOnPressAndWhenInvalid()
	{
		GameObject go = new GameObject("Button");
		// The collider lets the test check that an invalid button stops taking clicks.
		go.AddComponent<BoxCollider>();
		ImageButton3 btn = go.AddComponent<ImageButton3>();
		UISprite sp = Child<UISprite>(go, "Background");
		btn.normalSprite = "btn_normal";
		btn.pressedSprite = "btn_pressed";
		btn.invalidSprite = "btn_gray";
		Engine.Step();
		Assert.Equal("btn_normal", sp.spriteName);

		go.SendMessage("OnPress", true);
		// The sprite swaps as soon as the message arrives, without a step.
		Assert.Equal("btn_pressed", sp.spriteName);
		go.SendMessage("OnPress", false);
		Assert.Equal("btn_normal", sp.spriteName);

		// Setting bInvalid switches to the gray sprite and disables the collider at once.
		btn.bInvalid = true;
		Assert.Equal("btn_gray", sp.spriteName);
		Assert.False(go.GetComponent<Collider>().enabled);
	}

	LabelStory NewStory()
	{
		GameObject go = new GameObject("Story");
		LabelStory story = go.AddComponent<LabelStory>();
		story.labelText = Child<UILabel>(go, "Label");
		Engine.Step();
		return story;
	}

	[Fact]
	public void LabelStoryTypesOneCharacterPerDelayAndColourTagsWhole()
	{
		LabelStory story = NewStory();
		// At 0.05 s a unit and 30 frames a second, every two steps show one more unit; each colour
		// tag comes in whole as one unit, so three letters and two tags make five stages.
		story.SetText("ab[ff0000]c[-]", 0.05f);
		List<string> shown = new List<string>();
		for (int i = 0; i < 5; i++)
		{
			Engine.Step(2);
			shown.Add(story.labelText.text);
		}
		Assert.Equal(new[] { "a", "ab", "ab[ff0000]", "ab[ff0000]c", "ab[ff0000]c[-]" }, shown);
		// IsEnd stays false until one more delay passes after the last unit.
		Assert.False(story.IsEnd());
		Engine.Step(2);
		Assert.True(story.IsEnd());
		// Engine.Show renders the object tree as text, with each label's text as an attribute.
		Assert.Contains("text=\"ab[ff0000]c[-]\"", Engine.Show("/Story"));
	}

	[Fact]
	public void LabelStoryStopsResumesAndDisplaysAll()
	{
		LabelStory story = NewStory();
		story.SetText("你好勇士", 0.1f);
		// At 0.1 s a character, three frames pass per character, so four steps show one.
		Engine.Step(4);
		Assert.Equal("你", story.labelText.text);
		story.Stop();
		Engine.Step(20);
		Assert.Equal("你", story.labelText.text);
		story.Resume();
		Engine.Step(4);
		Assert.Equal("你好", story.labelText.text);
		// DisplayText shows the rest at once and ends the story.
		story.DisplayText();
		Assert.Equal("你好勇士", story.labelText.text);
		Assert.True(story.IsEnd());
	}

	[Fact]
	public void RamotionTurnsThirtyDegreesASecondByDefault()
	{
		GameObject go = new GameObject("Star");
		go.AddComponent<Ramotion>().m_fasion = new Vector3(0, 0, 1);
		Engine.Step(30);	// one second
		// Compared to three decimals, because the angle builds up from per-frame float steps.
		Assert.Equal(30f, go.transform.localEulerAngles.z, 3);
	}

	[Fact]
	public void GrainMovesBySpeedUntilItsTimeRunsOut()
	{
		GameObject go = new GameObject("Grain");
		Grain grain = go.AddComponent<Grain>();
		grain.Vx = 30;
		grain.Vy = -60;
		grain.pos = new Vector3(10, 20, 0);
		grain.time = 0.51f;
		int frames = 0;
		// move() returns false once the time is used up; the cap of 100 makes a grain that never
		// stops fail the count instead of hanging.
		while (grain.move() && frames < 100)
		{
			frames++;
			Engine.Step();
		}
		Assert.Equal(15, frames);	// the 16th move runs out of time, and still moves
		// 0.51 s lasts 15.3 moves of a 30th of a second; 16 moves from pos give x 10 + 16 = 26 and
		// y 20 - 32 = -12.
		Assert.Equal(new Vector3(10 + 30 * 16 / 30f, 20 - 60 * 16 / 30f, 0), go.transform.localPosition);
	}

	[Fact]
	public void ItemFallGroudBouncesAndLandsItsHeightBelowTheStart()
	{
		GameObject go = new GameObject("Item");
		ItemFallGroud item = go.AddComponent<ItemFallGroud>();
		List<CurveMovement> landed = new List<CurveMovement>();
		// Each landing call is recorded, so the test can check there is exactly one.
		item.m_fallFun = cm => landed.Add(cm);
		float fTop = 0;
		for (int i = 0; i < 200; i++)
		{
			Engine.Step();
			// Tracks the highest point reached, to show that the item rose before it fell.
			fTop = Mathf.Max(fTop, go.transform.localPosition.y);
		}
		Assert.Same(go, Assert.Single(landed).gameObject);
		Assert.True(fTop > 50);
		// the first arc ends m_fHight below the start (less a little of gravity); the rebounds end where they begin
		Assert.InRange(go.transform.localPosition.y, -item.m_fHight - 1, -item.m_fHight);
		Assert.NotEqual(0f, go.transform.localPosition.x);
	}

	[Fact]
	public void SpriteShiningFadesBetweenAtlasesThenStopsOnTheSecond()
	{
		GameObject go = new GameObject("Building");
		UISprite sp = go.AddComponent<UISprite>();
		UIAtlas atlasA = Child<UIAtlas>(go, "AtlasA");
		UIAtlas atlasB = Child<UIAtlas>(go, "AtlasB");
		SpriteShining.StartShining(go, atlasA, atlasB, 1);
		Engine.Step(9);
		Assert.Same(atlasA, sp.atlas);
		Assert.InRange(sp.alpha, 0.1f, 0.9f);
		// After twenty frames in all, the first atlas has faded out and the second is in at low
		// alpha.
		Engine.Step(11);	// faded out: the second atlas fades in
		Assert.Same(atlasB, sp.atlas);
		Assert.True(sp.alpha < 0.5f);
		Engine.Step(60);	// two shines, then it stops on the second atlas, fully shown
		// The component removes itself once it stops.
		Assert.Null(go.GetComponent<SpriteShining>());
		Assert.Same(atlasB, sp.atlas);
		Assert.Equal(Color.white, sp.color);
	}

	[Fact]
	public void SpriteStateGraysMarkedSpritesAndAllLabels()
	{
		GameObject go = new GameObject("Panel");
		UISprite marked = Child<UISprite>(go, "Icon");
		marked.gameObject.AddComponent<SpriteState>();
		UISprite plain = Child<UISprite>(go, "Frame");
		UILabel label = Child<UILabel>(go, "Name");
		// The zero value of E_SpriteStateType grays the sprite carrying SpriteState and every
		// label, while the unmarked sprite stays white.
		SpriteState.SetObjState(go, default(E_SpriteStateType));
		Assert.Equal(Color.gray, marked.color);
		Assert.Equal(Color.white, plain.color);
		Assert.Equal(Color.gray, label.color);
	}

	[Fact]
	public void XSliderShowsProgressAndHidesTheEndUntilFull()
	{
		GameObject go = new GameObject("Exp");
		XSlider xs = go.AddComponent<XSlider>();
		xs.m_slider = Child<UISlider>(go, "Slider");
		xs.m_labelDes = Child<UILabel>(go, "Des");
		xs.m_labelProgress = Child<UILabel>(go, "Progress");
		xs.m_sliderEnd = Child<UISprite>(go, "End");
		xs.SetSlider("经验", 4, 4);
		Assert.True(xs.m_sliderEnd.gameObject.activeSelf);
		xs.SetSlider("经验", 1, 4);
		// One of four gives a slider value of 0.25 and the progress text 1/4.
		string screen = Engine.Show("/Exp");
		Assert.Contains("sliderValue=\"0.25\"", screen);
		Assert.Contains("text=\"1/4\"", screen);
		Assert.Contains("text=\"经验\"", screen);
		Assert.False(xs.m_sliderEnd.gameObject.activeSelf);
	}

	[Fact]
	public void NineBoxLaysOutItsNinePartsForASize()
	{
		GameObject go = new GameObject("Frame");
		NineBox box = go.AddComponent<NineBox>();
		foreach (string part in new[] { "Centor", "Left", "Right", "Top", "Bottom", "LeftTop", "RightTop", "LeftBottom", "RightBottom" })
		{
			Child<UISprite>(go, part);
		}
		Engine.Step();
		// The layout follows the three fields with no step: the centre is 100 - 40 by 60 - 40 = 60
		// by 20, Left sits at -50 + 10 = -40, Bottom at -30 + 10 = -20, and RightTop at (40, 20).
		box.wight = 100;
		box.height = 60;
		box.boxSize = 20;
		Transform t = go.transform;
		Assert.Equal(new Vector3(60, 20, 1), t.Find("Centor").localScale);
		Assert.Equal(new Vector3(-40, 0, 0), t.Find("Left").localPosition);
		Assert.Equal(new Vector3(20, 20, 1), t.Find("Left").localScale);
		Assert.Equal(new Vector3(0, -20, 0), t.Find("Bottom").localPosition);
		Assert.Equal(new Vector3(60, 20, 1), t.Find("Bottom").localScale);
		Assert.Equal(new Vector3(40, 20, 0), t.Find("RightTop").localPosition);
	}

	[Fact]
	public void AutoScaleFitsTheUiRootToTheScreen()
	{
		int w = Screen.width, h = Screen.height;
		try
		{
			// narrower than 5:3: the height follows the fixed width of 800
			Screen.width = 960;
			Screen.height = 640;
			GameObject go = new GameObject("UI Root");
			UIRoot root = go.AddComponent<UIRoot>();
			go.AddComponent<AutoScale>();
			Engine.Step();
			Assert.Equal(533, root.manualHeight);
			Assert.Equal(533, AutoScale.iManualHeight);
			Assert.Equal(799, AutoScale.iManualWidth);
			Assert.Equal(-266, AutoScale.iBottom);
			Assert.Equal(800f / 960 / 2, AutoScale.fReduseSize, 5);

			// wider: the root keeps its height
			Object.Destroy(go);
			// Destroy takes effect at the end of the frame, so a step removes the first root
			// before the second is built.
			Engine.Step();
			// 1136x640 is wider than 5:3: the height stays 480 and the width is 480 * 1136 / 640 =
			// 852.
			Screen.width = 1136;
			go = new GameObject("UI Root");
			go.AddComponent<UIRoot>().manualHeight = 480;
			go.AddComponent<AutoScale>();
			Engine.Step();
			Assert.Equal(480, AutoScale.iManualHeight);
			Assert.Equal(852, AutoScale.iManualWidth);
			Assert.Equal(0.5f, AutoScale.fReduseSize);
		}
		finally
		{
			Screen.width = w;
			Screen.height = h;
		}
	}

	[Fact]
	public void BackgroundStretchesItsMiddleBetweenMirroredEnds()
	{
		GameObject go = new GameObject("Background");
		go.SetActive(false);	// built as a prefab: fields filled before Awake
		Background bg = go.AddComponent<Background>();
		bg.Left = Child<UISprite>(go, "Left");
		bg.Right = Child<UISprite>(go, "Right");
		bg.Middle = Child<UITiledSprite>(go, "Middle");
		bg.Left.transform.localScale = new Vector3(40, 80, 1);
		// A width of 600 puts the ends at -300 and 300.
		bg.Width = 600;
		bg.fixWidth = 2;
		go.SetActive(true);
		Engine.Step();
		Assert.Equal(UIWidget.Pivot.Left, bg.Right.pivot);
		Assert.Equal(UIWidget.Pivot.Center, bg.Middle.pivot);
		Assert.Equal(1, bg.Middle.depth);
		Assert.Equal(new Vector3(-300, 0, 0), bg.Left.transform.localPosition);
		Assert.Equal(new Vector3(300, 0, 0), bg.Right.transform.localPosition);
		Assert.Equal(-40f, bg.Right.transform.localScale.x);
		// Right mirrors Left's scale of 40, and Middle spans 600 - 2 * 40 + 2 = 522 at Left's
		// height of 80.
		Assert.Equal(new Vector3(522, 80, 1), bg.Middle.transform.localScale);
	}

	[Fact]
	public void AdjustSpriteFitsItsSpriteInsideTheSetBoxKeepingItsShape()
	{
		GameObject go = new GameObject("Icon");
		UISprite sp = go.AddComponent<UISprite>();
		sp.transform.localScale = new Vector3(200, 100, 1);
		AdjustSprite adjust = go.AddComponent<AdjustSprite>();
		adjust.m_iWidth = 50;
		adjust.m_iHeight = 50;
		Engine.Step();
		// 200x100 fitted into 50x50 scales by the smaller factor, min(0.25, 0.5) = 0.25, giving 50
		// by 25.
		Assert.Equal(new Vector3(50, 25, 1), sp.transform.localScale);
	}
}
