/*
 * Describes a text-input dialog: title, default and current value, button label, character limit,
 * and a callback that takes the entered text and returns a bool. The optional strings default to
 * empty and the limit defaults to zero.
 */
using System;

namespace GKView
{
    public class SendMessageVO : GKViewVO
    {
        public string title;
        public string defaultValue;
        public string value;
        public string btnLabel;
        public int characterLimit;
        public Func<string, bool> callBack;

        public SendMessageVO(string title, Func<string, bool> callBack, string defaultValue = "", string value = "", string btnLabel = "", int characterLimit = 0)
        {
            this.title = title;
            this.defaultValue = defaultValue;
            this.callBack = callBack;
            this.value = value;
            this.btnLabel = btnLabel;
            this.characterLimit = characterLimit;
        }
    }
}
