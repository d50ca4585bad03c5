/// <summary>
/// Two gender values: Male is 0 and Female is 1.
/// </summary>
public enum DBGender
{
	Male,
	Female
}
