/// <summary>
/// One row of VIP level data: a level, the count range VIPLVUP_COUNT to VIPLVUP_COUNT_END, and
/// eleven numbered pairs in which each VIP_PRIVILEGE_n field goes with the VIP_PRIVILEGE_NUM_n
/// field of the same index.
/// </summary>
public class VIPServiceGDS
{
	public int VIP_LV;
	public int VIPLVUP_COUNT;
	public int VIPLVUP_COUNT_END;
	public int VIP_PRIVILEGE_1;
	public int VIP_PRIVILEGE_NUM_1;
	public int VIP_PRIVILEGE_2;
	public int VIP_PRIVILEGE_NUM_2;
	public int VIP_PRIVILEGE_3;
	public int VIP_PRIVILEGE_NUM_3;
	public int VIP_PRIVILEGE_4;
	public int VIP_PRIVILEGE_NUM_4;
	public int VIP_PRIVILEGE_5;
	public int VIP_PRIVILEGE_NUM_5;
	public int VIP_PRIVILEGE_6;
	public int VIP_PRIVILEGE_NUM_6;
	public int VIP_PRIVILEGE_7;
	public int VIP_PRIVILEGE_NUM_7;
	public int VIP_PRIVILEGE_8;
	public int VIP_PRIVILEGE_NUM_8;
	public int VIP_PRIVILEGE_9;
	public int VIP_PRIVILEGE_NUM_9;
	public int VIP_PRIVILEGE_10;
	public int VIP_PRIVILEGE_NUM_10;
	public int VIP_PRIVILEGE_11;
	public int VIP_PRIVILEGE_NUM_11;
}
