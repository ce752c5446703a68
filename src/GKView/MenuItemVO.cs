/*
 * Describes one menu entry: title, description, sprite name, the action to run, an enabled flag,
 * an optional icon-processing callback and a color string. When omitted, enabled defaults to true,
 * the icon callback to null, and the color to a fixed default string.
 */
using System;

namespace GKView
{
    public class MenuItemVO
    {
        public string title, spriteName;
		public Action action;
        public Action<UISprite> processIco;
        public bool enable;
        public string desc;
        public string color;

        public MenuItemVO(string title ,string desc, string spriteName, Action action, bool enable = true, Action<UISprite> processIco = null, string color = "47FDFFFF")
		{
			this.title = title;
            this.desc = desc;
            this.spriteName = spriteName;
            this.action = action;
            this.enable = enable;
            this.processIco = processIco;
            this.color = color;
		}
    }
}
