using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup text.
/// To activate the popup, you should  invoke the function showText():
/// Example:
/// PopupText.showText("text to show",-1);
/// 
/// the second param is the time in seconds of the popup text, if its -1, stay for ever.
/// 
/// </summary>
public class PopupText : MonoBehaviour {

	public Image image;
	public Text text;
	public Text textBase;
	public CanvasGroup canvasGroup;


	float totalTime;
	float time;
	/// <summary>
	/// State 0 fades in over 0.5 s, 1 holds for totalTime seconds, and 2 fades out over 0.5 s and
	/// then destroys the object.
	/// </summary>
	int state;

	static PopupText lastPopupText;
	
	/// <summary>
	/// Set the text to the popup
	/// </summary>
	/// <param name="t">string text</param>
	void setText(string t)
	{
		textBase.text = text.text = t;
	}

	void Awake()
	{
		canvasGroup.alpha = 0;
	}

	// Update is called once per frame
	void Update () {
		switch (state)
		{
		case 0://show
			// Unscaled time keeps the popup animating while Time.timeScale is 0.
			time += Time.unscaledDeltaTime/0.5f;
			canvasGroup.alpha = time;
			if (time > 1)
			{
				time = 0;
				state = 1;
			}
			break;
		case 1://stay
			// A negative totalTime makes time shrink, so it never passes 1 and the popup stays. A
			// totalTime of 0 moves straight on to hiding.
			time += Time.unscaledDeltaTime/totalTime;
			if (time > 1)
			{
				time = 0;
				state = 2;
			}
			break;
		case 2://hide
			time += Time.unscaledDeltaTime/0.5f;
			canvasGroup.alpha = 1-time;
			if (time > 1)
			{
				Destroy(gameObject);
			}
			break;
		}
	}

	/// <summary>
	/// Destroy this popup text in a 0.5 time
	/// </summary>
	void destroy()
	{
		// A popup that is already hiding keeps its fade-out instead of restarting it.
		if (state >= 2)
			return;
		state = 2;
		time = 0;
	}

	/// <summary>
	/// Shows the text.
	/// </summary>
	/// <param name="text">The text to show.</param>
	/// <param name="time">The time of the popup in seconds.</param>
	public static void showText(string text, float time)
	{
		// Only one popup is tracked. The previous one fades out while the new one fades in.
		if (lastPopupText != null)
			lastPopupText.destroy();

		PopupText popupText = Instantiate(Resources.Load<GameObject>("Prefabs/PopupText")).GetComponent<PopupText>();
		popupText.setText(text);
		popupText.totalTime = time;
		lastPopupText = popupText;

		Sounds.playSound(Sounds.ESound.alert);
	}

	void OnDestroy()
	{
		// An older popup finishing its fade must not clear the reference to a newer one.
		if (lastPopupText == this)
			lastPopupText = null;
	}
}
