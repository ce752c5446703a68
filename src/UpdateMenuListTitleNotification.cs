/*
 * Carries a list of title strings under one fixed name; the list is stored by reference, so later
 * changes to it reach receivers.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

public class UpdateMenuListTitleNotification : Notification
{
    public const string UPDATE_MENU_LIST_TITLE = "UpdateMenuListTitleNotification";
    public List<String> titles;
    public UpdateMenuListTitleNotification(List<String> titles) : base(UPDATE_MENU_LIST_TITLE)
    {
        this.titles = titles;
    }
}
