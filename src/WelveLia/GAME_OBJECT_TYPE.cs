namespace WelveLia
{
	/// <summary>
	/// Map object types as MapCellVO.obj_type holds them.
	/// </summary>
	public static class GAME_OBJECT_TYPE
	{
		public const int CASTLE = (int)MapTypeConstants.CITY;
	}
}
