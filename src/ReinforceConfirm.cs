/*
 * Confirmation panel for sending reinforcements: it shows used against total embassy capacity,
 * passes the stored capacity record to reinforceHandler on confirm, or calls cancelHandler on
 * cancel.
 */
using UnityEngine;
using SELSAVIO.MVC;
using System;
using SELSAVIO.I18N;
[ContentID("reinforce_confirm")]
[Register(typeof(ReinforceConfirmMediator))]
public class ReinforceConfirm : GKContent
{
	public System.Action cancelHandler;
	public Action<GKView.EmbassyCapacityVO> reinforceHandler;
	
	public UILabel lblDesc;
	public UILabel lblCapacityTitle;
	public UILabel lblCapacityNumber;

	public UILabel lblCancel;
	public UILabel lblReinforce;
	
	private GKView.EmbassyCapacityVO capacityVO;
	
	void Awake()
	{
		lblDesc.text = I18n.T ("march.reinforce.desc");
		lblCapacityTitle.text = I18n.T ("march.reinforce.capacitytitle");
		
		lblCancel.text = I18n.T ("common.cancel");
		lblReinforce.text = I18n.T ("common.reinforce");
	}


	/// <summary>
	/// Must run before OnReinforce, which hands on whatever record was last stored here.
	/// </summary>
	public void SetData(GKView.EmbassyCapacityVO capacityVO)
	{
		this.capacityVO = capacityVO;
		lblCapacityNumber.text = capacityVO.usedCapacity + "/" + capacityVO.totalCapacity.FormatWithComma();
	}
	
	public void OnCancel()
	{
		// Handlers are optional; without one the button does nothing.
		if(cancelHandler != null){
			cancelHandler();
		}
	}
	
	public void OnReinforce()
	{
		if(reinforceHandler != null){
			reinforceHandler(capacityVO);
		}
	}
}
