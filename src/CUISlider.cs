/// <summary>
/// The battle screen's slider (life bars): the same component as UISliderController, animated over
/// 0.3 s from where it is unless told otherwise.
/// </summary>
public class CUISlider : UISliderController
{
	public void SetValue(float value, bool animated = true)
	{
		SetValue(value, animated, -1f, 0.3f);
	}
}
