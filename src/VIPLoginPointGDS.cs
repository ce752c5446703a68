/// <summary>
/// One row of login-count ranges, from CWLOGIN to CWLOGIN_END, with a reward value.
/// </summary>
public class VIPLoginPointGDS
{
	public int CWLOGIN;
	public int CWLOGIN_END;
	public int REWARD;
}
