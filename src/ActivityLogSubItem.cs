using UnityEngine;

using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

public class ActivityLogSubItem : MonoBehaviour
{

	public UILabel lblName;
	
	public UILabel lblCheckRewardName;
	
	public UISprite rank;
	
	public UILabel lblRank;
	
	public Activity_PaymentLogSubVO vo;


	void Awake()
	{
		lblCheckRewardName.text = I18n.T("common.checkreward");
	}

	/// <summary>
	/// Resets the transform because rows are reused by index in the parent grid.
	/// </summary>
	public void SetData(Activity_PaymentLogSubVO vo)
	{
		ExtraMethods.Reset(transform);
		this.vo = vo;
		lblName.text = vo.title_name;

		// Like the alliance item, the rank sprite is re-enabled here, so a row that once showed
		// a number shows it again after reuse.
		lblRank.gameObject.SetActive(false);
		rank.gameObject.SetActive(true);

		if (vo.order == 1)
		{
			rank.spriteName = "rank_1";
		}else if (vo.order == 2)
		{
			rank.spriteName = "rank_2";
		}else if (vo.order == 3)
		{
			rank.spriteName = "rank_3";
		}else
		{
			lblRank.gameObject.SetActive(true);
			lblRank.text = ExtraMethods.FormatWithComma(vo.order);
			rank.gameObject.SetActive(false);
		}
	}

	public void OnCheckReward()
	{
		// Passes this row's rewards up the hierarchy to whichever parent handles CheckMore.
		SendMessageUpwards("CheckMore",vo.rewards);
	}
}
