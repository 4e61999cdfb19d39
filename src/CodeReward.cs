/// <summary>
/// A promotional code and the dark matter it grants; used codes are saved inside Codes.
/// </summary>
[System.Serializable]
public class CodeReward
{
	public string _code;
	public int _reward;
}
