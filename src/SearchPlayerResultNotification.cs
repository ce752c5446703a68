/*
 * Carries a list of found players and a separate total count under one fixed name; the count is
 * stored as given, not taken from the list.
 */
using System.Collections.Generic;
using WelveLia;

public class SearchPlayerResultNotification : SELSAVIO.MVC.Notification
{
    public const string NOTE_NAME = "searchPlayerResult";
    public List<PlayerVO> Players;
    public int NumSearchTotalResult;

	public SearchPlayerResultNotification(List<PlayerVO> players, int numSearchTotalResult):base(NOTE_NAME)
    {
		Players = players;
        NumSearchTotalResult = numSearchTotalResult;
	}
}
