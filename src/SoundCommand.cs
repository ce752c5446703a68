/// <summary>
/// Only marks loading as being at the sound step; no sound is set up here.
/// </summary>
public class SoundCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		InitSound();
	}

	private void InitSound()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_SOUND;
	}
}
