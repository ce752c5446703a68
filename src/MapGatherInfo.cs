/*
 * Shows a resource-gathering panel: load, speed with any bonus, progress, time left and the troops
 * at work. UpdateData fills every label from one MapGatherVO and keeps it in a field. It then
 * starts a one-second repeat of updateTime, which re-reads that same object to refresh the
 * counter, timer and slider. When the time left reaches zero, updateTime stops itself and hides
 * the frame.
 */
using UnityEngine;
using SELSAVIO.MVC;

[Register(typeof(MapGatherInfoMediator))]
[ContentID("map_gather_info")]
public class MapGatherInfo : GKContent {
	public UILabel lblLoad;
	public UILabel lblLoadNum;

	public UILabel lblSpeed;
	public UILabel lblSpeedNum;

	public UILabel lblProgress;
	public UILabel lblGathering;

	public UILabel lblTime;

	public UILabel lblBuff;
	
	public UISlider progress;

	public UISprite ico_res;

	public MapTroopInfoContent troopContent;

	/// <summary>
	/// Set by UpdateData and read on every updateTime tick, so UpdateData must run before the
	/// repeat starts.
	/// </summary>
	private GKView.MapGatherVO vo;

	/// <summary>
	/// Assigns all texts first and links the speed labels afterwards. The troop list goes to
	/// troopContent with a total line and a tip line.
	/// </summary>
	public void UpdateData(GKView.MapGatherVO vo){
        this.vo = vo;

		lblLoad.text = SELSAVIO.I18N.I18n.T("common.loadtotal") + ": ";
		ico_res.spriteName = vo.resSpriteName;
		lblLoadNum.text = string.Format("{0}/{1}", vo.res_amount_total.FormatWithComma(), vo.total.FormatWithComma());


		lblSpeed.text = SELSAVIO.I18N.I18n.T("common.gatherspeed") + ": ";
		lblSpeedNum.text = vo.speed.FormatWithComma() + "/h";

		// The buff label appears only for a positive bonus. For example, speed_base 1000 and speed
		// 1200 give buff 200, shown as "1,000/h" followed by " +200".
		if(vo.buff > 0){
            lblBuff.gameObject.SetActive(true);
            lblBuff.text = " +" + vo.buff.FormatWithComma();
		}else{
            lblBuff.gameObject.SetActive(false);
		}

		lblProgress.text = SELSAVIO.I18N.I18n.T("common.progress") + ": ";
		lblGathering.text = string.Format("{0}/{1}", vo.haveGethed.FormatWithComma(), vo.res_amount_total.FormatWithComma());


        lblTime.text = Formatter.FormatTime(vo.leftTime, false);

        // If both fields are integers, multiplying by 1.0f first keeps the division in floating
        // point. For example, 250 gathered of 1000 gives 0.25. A load of zero or below leaves the
        // slider empty.
        if(vo.load > 0){
            progress.value = vo.haveGethed * 1.0f / vo.res_amount_total;
        }else{
        	progress.value = 0;
        }

		// Runs after the speed and buff texts are final, so the linked labels see their real
		// contents. Whether lblBuff is active or not, it is still linked to lblSpeedNum.
		Utils.ConnectLabel(lblSpeed, lblSpeedNum);
		Utils.ConnectLabel(lblSpeedNum, lblBuff);

		var troopCountDesc = SELSAVIO.I18N.I18n.T("common.totaltroops") + ": " + vo.totalTroops;
        var troopTips = SELSAVIO.I18N.I18n.T("common.gathering.tip");
		troopContent.setData(vo.troops, troopCountDesc, troopTips);
        // Fires at once (delay 0) and then every second.
        InvokeRepeating("updateTime", 0.0f, 1.0f);
	}

	/// <summary>
	/// Refreshes only the fields that move over time. At zero or less, it cancels its own repeat
	/// and hides the frame named "mapgatherinfo".
	/// </summary>
	private void updateTime(){
        if(vo.leftTime <= 0){
            CancelInvoke("updateTime");
            GKFrameManager.Instance.Hide("mapgatherinfo");
        }else{

			lblGathering.text = string.Format("{0}/{1}", vo.haveGethed, vo.res_amount_total);
	        lblTime.text = Formatter.FormatTime(vo.leftTime, false);

	        if(vo.totalRes > 0){
	            progress.value = vo.haveGethed * 1.0f / vo.res_amount_total;
	        }else{
	        	progress.value = 0;
	        }
	    }
	}
}
