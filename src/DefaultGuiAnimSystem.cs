/// <summary>
/// Concrete GUIAnimSystem whose start and per-frame update hooks do nothing.
/// </summary>
public class DefaultGuiAnimSystem : GUIAnimSystem
{
	public override void GUIAnimSystemStart()
	{
	}

	public override void GUIAnimSystemUpdate()
	{
	}
}
