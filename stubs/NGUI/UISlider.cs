// Stand-in for NGUI's UISlider: a progress bar the player can drag (only the value is used).
public class UISlider : UIProgressBar
{
}
