/*
 * Carries alliance comment data under a name the caller chooses. The list constructor fills
 * comment_list and commentTotal, and the single-comment constructor fills only allianceComment, so
 * the name passed must agree with the constructor used.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using WelveLia;

public class AllianceCommentNotification : Notification
{
    public const string ALLIANCE_COMMENT_LIST = "alliance_comment_list";
    public List<AllianceComment> comment_list;
    public int commentTotal;

    public const string ALLIANCE_CHANGE_COMMENT = "alliance_change_comment";
    public AllianceComment allianceComment;

    /// <summary>
    /// Sets the list and the total together; allianceComment stays null in this form.
    /// </summary>
    public AllianceCommentNotification(string notiName, List<AllianceComment> _list, int _commentTotal)
        : base(notiName)
    {
        comment_list = _list;
        commentTotal = _commentTotal;
    }

    public AllianceCommentNotification(string notiName,AllianceComment comment)
        : base(notiName)
    {
        allianceComment = comment;
    }
}
