/*
 * Connects a PrivateTemplate view to the rest of the game. OnRegister subscribes to the view's
 * tooltip, block and translation events, and OnRemove removes the same three handlers.
 * ListNotificationInterests maps three notification names to handlers that refresh the messages,
 * cancel sending or update a translation. Block state comes from the proxy registered under
 * BlockList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;

public class PrivateTemplateMediator : Mediator
{
    public new const string NAME = "PrivateTemplateMediator";

    public PrivateTemplateMediator(object viewComponent): base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        PrivateTempate.OnShowTooltipMenu += HandleOnShowTooltipMenu;
        PrivateTempate.OnBlockPlayer += OnBlockPlayer;
        PrivateTempate.OnTranslationMsgHandler += TranslationMsg;
    }

    public override void OnRemove()
    {
        PrivateTempate.OnShowTooltipMenu -= HandleOnShowTooltipMenu;
        PrivateTempate.OnBlockPlayer -= OnBlockPlayer;
        PrivateTempate.OnTranslationMsgHandler -= TranslationMsg;
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>(){
            {"message_dowload", UpdateMessage},
            {"CANCEL_SEND_MESSAGE", CancelSend},
            {"UPDATE_TRANSLATION_MSG", UpdateTranslation}
        };
    }

    private void CancelSend(INotification obj)
    {
        PrivateTempate.UpdateSend(false);
    }

    private void UpdateMessage(INotification obj)
    {
        PrivateTempate.UpdateSend(false);
        long type = PrivateTempate.GetMessageType;
        // Re-reads the summary for category 2 and the view's current message type, then shows it
        // again after clearing the sending state.
        WelveLia.MessageSummaryVO vo = MessageProxy.Instance.GetSummaryByCategoryAndType(2, type);
        PrivateTempate.Show(vo);
    }

    public PrivateTemplate PrivateTempate
    {
        get { return ViewComponent as PrivateTemplate; }
    }

    void HandleOnShowTooltipMenu (PrivateMessageTooltipMenu menu) 
    {
        // Reads the private message's player id, so this path expects a menu built from a
        // PrivateContent.
        menu.IsSenderBlocked = IsPlayerBlocked(menu.Message.playerid);
    }

    bool IsPlayerBlocked (int playerID) {
        BlockListProxy proxy = Facade.RetrieveProxy("BlockList") as BlockListProxy;
        return proxy.IsPlayerBlocked(playerID);
    }

    void OnBlockPlayer (WelveLia.PrivateContent message)
    {
        BlockListProxy proxy = Facade.RetrieveProxy("BlockList") as BlockListProxy;

        // Toggles the block: a player who is not blocked gets blocked, and one already blocked
        // gets unblocked.
        if (!IsPlayerBlocked(message.playerid))
        {
            proxy.BlockPlayer(message.playerid, message.playerName);
        }
        else
        {
            proxy.UnBlockPlayer(message.playerid, message.playerName);
        }
    }

    void TranslationMsg(string[] data)
    {
        // Expects at least two entries: data[0] and data[1] go into the translation request along
        // with the current language.
        NetProxy.Instance.OnTranslation(data[0], LanguageManager.currentLanguage.ToString(), string.Empty, data[1], 1);
    }

    void UpdateTranslation(INotification noti)
    {
        var chat = noti as ChatNotification;
        PrivateTempate.UpdateTranslation(Convert.ToInt64(chat.tag), chat.msg);
    }
}
