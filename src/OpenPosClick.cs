/*
 * Handles a click on a label by reading the link text under the last hit point and acting on it.
 * Links that contain a particular host are split on '*'; fields 1 and 2 become map coordinates,
 * the world list is exited if it is showing, and the chat and message dialogs are closed. Any
 * other link uses field 1 as a type code: 7 opens the report dialog, 4 the scout dialog, and other
 * codes do nothing.
 */
using UnityEngine;
public class OpenPosClick : MonoBehaviour
{
    [HideInInspector]
    public int coodX;
    [HideInInspector]
    public int coodY;

    public void OnClick()
    {
        UILabel label = GetComponent<UILabel> ();
        // Uses UICamera.lastHit, so it is meaningful only while handling a click the UI camera
        // routed here.
        string url=	label.GetUrlAtPosition(UICamera.lastHit.point);
        if(!string.IsNullOrEmpty(url)){
            if(url.Contains("www.lorrato.com")){
                string[] cood=url.Split('*');
                // Leaves the world list first when it is active, before moving the map.
                if(MainGame.Instance.worldList.gameObject.activeInHierarchy){
                    SELSAVIO.MVC.Facade.Instance.SendNotification(new WorldNotication ("exitworldnotification"));  
                }
                // Convert.ToInt32 throws if a field is not numeric, and indexing throws if the
                // link has fewer than three '*' fields.
                MapProxy.Instance.GoToMap(System.Convert.ToInt32(cood[1]),System.Convert.ToInt32(cood[2]),-1,true);
                GKFrameManager.Instance.Hide("chat_navigation_dialog");
                GKFrameManager.Instance.Hide("messagedialog");
                SELSAVIO.MVC.Facade.Instance.SendNotification(new DefaultNotication("SHOW_HIDE_BOTTOM_CHAT"));
            }else{
                string[] list=url.Split('*');
                if(System.Convert.ToInt32(list[1])==7){
                    // The whole split array is passed to the dialog as its data.
                    GKFrameManager.Instance.Show("reportdialog","reportcontent",list,"popbigwindow");
                }else if(System.Convert.ToInt32(list[1])==4){
                    GKFrameManager.Instance.Show("scoutdialog","scoutcontent",list,"popbigwindow");
                }
            }
        }
    }
}
