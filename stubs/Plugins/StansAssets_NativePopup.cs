// Stand-in for Stan's Assets native pop-ups: messages and the rate-us dialog are printed; the host answers the dialog.
using System;

public class AndroidMessage
{
	public static AndroidMessage Create(string title, string message)
	{
		Console.WriteLine("[message] " + title + ": " + message);
		return new AndroidMessage();
	}
}

public class MNPopup
{
	protected string title;
	protected string message;
	protected Action dismissListeners;

	public void AddDismissListener(Action callback)
	{
		dismissListeners += callback;
	}

	public virtual void Show()
	{
		Console.WriteLine("[popup] " + title);
		Console.WriteLine("[popup] " + message);
	}
}

public class MNRateUsPopup : MNPopup
{
	// The open rate-us pop-up, waiting for the host's answer; null when none.
	public static MNRateUsPopup current;

	Action rateUsListeners;
	Action declineListeners;
	Action remindListeners;

	public MNRateUsPopup(string title, string message, string rate, string decline, string remind)
	{
		this.title = title;
		this.message = message;
	}

	public void SetAppleId(string appleId)
	{
	}

	public void SetAndroidAppUrl(string url)
	{
	}

	public void AddRateUsListener(Action callback)
	{
		rateUsListeners += callback;
	}

	public void AddDeclineListener(Action callback)
	{
		declineListeners += callback;
	}

	public void AddRemindListener(Action callback)
	{
		remindListeners += callback;
	}

	public override void Show()
	{
		base.Show();
		current = this;
	}

	// For the host: "rate", "decline" or "remind" runs that button's listeners, then the dismiss listeners, and closes the pop-up.
	public void Answer(string answer)
	{
		Action chosen;
		switch (answer)
		{
			case "rate": chosen = rateUsListeners; break;
			case "decline": chosen = declineListeners; break;
			case "remind": chosen = remindListeners; break;
			default: return;
		}
		if (current == this) current = null;
		if (chosen != null) chosen();
		if (dismissListeners != null) dismissListeners();
	}
}
