/// <summary>
/// Three values in order, Stand, Start and End, implicitly numbered 0, 1 and 2.
/// </summary>
public enum SHOWPLAY_STATE
{
	Stand,
	Start,
	End
}
