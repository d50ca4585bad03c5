/// <summary>
/// The manager of the stage-select screen, a scene outside this code: it is never created here, so
/// instance is null in every scene (the main menu's upgrade panel checks it).
/// </summary>
public class StageSelectScreenManagerV2
{
	public static StageSelectScreenManagerV2 instance { get; set; }
}
