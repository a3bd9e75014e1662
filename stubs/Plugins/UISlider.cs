// Stand-in for NGUI's UISlider: a progress bar the player drags (value, onChange, onDragFinished).
public class UISlider : UIProgressBar
{
}
