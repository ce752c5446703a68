/*
 * Describes the obtain dialog: the items to show, flags for animation, button display and effect,
 * an optional header, and a callback. Title and button label default to empty, and the constructor
 * replaces empty ones with localized text, so callers may leave them out.
 */
using System.Collections.Generic;
using System;
using WelveLia;
using SELSAVIO;
using SELSAVIO.I18N;

namespace GKView
{
    public class ObtainViewVO : GKViewVO
    {
        public readonly string title;
        public readonly string btnLabel;
        public readonly bool displayButton;
        public readonly bool playAnim;
        public readonly bool hasEffect;
        public readonly List<WelveLia.ItemVO> items;
        public readonly ObtainHeadViewVO headVO;
        /// <summary>
        /// This is the only field that is not readonly, so the callback can be replaced after
        /// construction.
        /// </summary>
        public System.Action callBack;

        public ObtainViewVO(List<WelveLia.ItemVO> items, bool playAnim = true, bool displayButton = true, bool hasEffect = true, ObtainHeadViewVO headVO = null,System.Action callBack = null, string title = "", string btnLabel = "")
        {
            this.items = items;
            this.title = title;
            this.btnLabel = btnLabel;
            this.displayButton = displayButton;
            this.hasEffect = hasEffect;
            this.playAnim = playAnim;
            this.headVO = headVO;
            this.callBack = callBack;

            // Both null and empty trigger the localized lookup, and btnLabel below follows the
            // same rule.
            if (string.IsNullOrEmpty(this.title))
            {
                this.title = I18n.T("dialog.obtain.title");
            }

            if (string.IsNullOrEmpty(this.btnLabel))
            {
                this.btnLabel = I18n.T("common.confirm");
            }
        }
    }
}
