using System.Reflection;
using UnityEngine;
using static Build;

public static partial class Scenes
{
	public const int PAGES = 7;

	/// <summary>
	/// The level menu: 7 pages of 12 levels under the scroll, arrows, indicators, counter, settings and
	/// editor buttons, and the managers kept across scenes.
	/// </summary>
	static void Menu()
	{
		MainCamera(4);
		// The pages come before MenuController so that they have locked themselves when its Start
		// unlocks them for the hack.
		var scrollObj = Obj("MenuScroll", null);
		scrollObj.AddComponent<GenericScroll>().NUM_MENUS = PAGES;
		var pages = new MenuPage[PAGES];
		for (int i = 0; i < PAGES; i++)
		{
			var page = Obj("Page" + i, scrollObj.transform);
			pages[i] = page.AddComponent<MenuPage>();
			pages[i].numPage = i;
		}
		var controllerObj = Obj("MenuController", null);
		var controller = controllerObj.AddComponent<MenuController>();
		controller.pages = pages;
		var scroll = controller.menuScroll = scrollObj.AddComponent<MenuScroll>();
		for (int i = 0; i < PAGES; i++)
		{
			var generator = pages[i].gameObject.AddComponent<MenuGenerator>();
			generator.startCount = i * 12 + 1;
			generator.generate = true;
			// The editor's ExecuteInEditMode run of MenuGenerator that made the page's buttons.
			typeof(MenuGenerator).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(generator, null);
		}
		scroll.nextArrow = CornerButton("nextArrow", scrollObj, "arrowNext", SpritePosition.EPosition.middleRight);
		scroll.backArrow = CornerButton("backArrow", scrollObj, "arrowBack", SpritePosition.EPosition.middleLeft);
		CornerButton("settings", controllerObj, "openSettings", SpritePosition.EPosition.topRight);
		CornerButton("editor", controllerObj, "openEditor", SpritePosition.EPosition.topLeft);

		controller.background = Sprite("background", null, "background", 0, 0, 10).transform;

		var title = controller.titleCanvas = Canvas("TitleCanvas", null);
		title.gameObject.AddComponent<CanvasScalerLimits>();
		controller.starsText = Text("starsText", title.transform, "0", 60, 850);
		controller.starsImage = Image("starsImage", title.transform, null, -40, 850);
		Text("title", title.transform, "Choose a level", 0, 700).gameObject.AddComponent<SpanishText>().text = "Elige un nivel";

		var indicators = Obj("indicators", null);
		controller.indicators = indicators.transform;
		var indicator = indicators.AddComponent<GenericScrollIndicator>();
		indicator.indicators = new GameObject[PAGES];
		for (int i = 0; i < PAGES; i++)
			indicator.indicators[i] = TouchButton("indicator" + i, indicators.transform, scrollObj, "indicatorTouch", 0, 0, i).gameObject;

		Touches();
		Obj("Hack", null).AddComponent<Hack>();
		Obj("GeneralProperties", null).AddComponent<GeneralProperties>();
		Obj("Flurry", null).AddComponent<Flurry>().androidKey = "ANDROID_FLURRY_KEY";
		Obj("AdsManager", null).AddComponent<AdsManager>();
	}

	/// <summary>A touch button pinned to a screen edge, tinted and grown while pressed.</summary>
	static GameObject CornerButton(string name, GameObject listener, string message, SpritePosition.EPosition position)
	{
		var go = TouchButton(name, null, listener, message).gameObject;
		go.transform.localScale = new Vector3(0.8f, 0.8f, 1);
		var p = go.AddComponent<SpritePosition>();
		p.position = position;
		p.margin = new Vector2(0.2f, 0.2f);
		go.AddComponent<ChangeColorWhenTouch>();
		go.AddComponent<IncrementScaleWhenTouch>();
		return go;
	}
}
