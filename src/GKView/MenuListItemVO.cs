/*
 * Menu entries plus the object and coordinates they refer to, and a march line.
 */
using System.Collections.Generic;
using WelveLia;
namespace GKView {
    public class MenuListItemVO : GKViewVO {
       public List<MenuItemVO> menuList;
	   public object obj;
	   public int x;
	   public int y;
	   
	   public MarchLineVO marchLine;
	   /// <summary>
	   /// Pre-filled with three empty strings so indices 0 to 2 can be assigned without adding.
	   /// </summary>
	   public List<string> titles = new List<string>(){string.Empty,string.Empty,string.Empty};
       public MenuListItemVO() {
           menuList = new List<MenuItemVO>();
		  
       }

       public void Add(MenuItemVO itemVO) {
           menuList.Add(itemVO);
       }

    }
   
}
