/*
 * Handles one resource row of the help screen, where the player picks an amount by slider, text
 * input or plus/minus buttons, bounded by their stock. Every change goes to getCapacityFunc, which
 * can lower it. SetCount then writes the result back to the input and slider with isLock set, so
 * the callbacks those writes trigger return early.
 */
using UnityEngine;
using System.Globalization;
using WelveLia;

public class MarketViewItem : MonoBehaviour {

    public UILabel lblTotal;
    public UISlider slider;
    private int CurrentCount = 0;
    private int TotalCount;

    public UIInput txtNum;

    public GetResourceCapacity getCapacityFunc;

    /// <summary>
    /// True while SetCount writes to the input and slider, so OnSlider and OnInputChangeValue
    /// ignore their own echoes.
    /// </summary>
    private bool isLock=true;

    /// <summary>
    /// Slider value last written by SetCount; OnSlider skips events that report no change.
    /// </summary>
    float sliderValue=0;
    void Start()
    {
        InitUI();
        gameObject.SetActive(CityProxy.Instance.IsResDisplay(RES_TYPE));
    }

    public void InitUI()
    {
        TotalCount = GetTotal();
        SetCount();
        if (TotalCount == 0)
        {
            // Zero stock is shown in red.
            lblTotal.text = "/[FF0000]" + TotalCount.FormatWithComma();
        }
        else
        {
            lblTotal.text = "/" + TotalCount.FormatWithComma();
        }
    }


    int GetTotal()
    {
        if (RES_TYPE == ResourceConstants.WOOD)
        {
            return PlayerProxy.Instance.Wood;
        }
        else if (RES_TYPE == ResourceConstants.FOOD)
        {
            return PlayerProxy.Instance.Food ;
        }
        else if (RES_TYPE == ResourceConstants.STONE)
        {
            return PlayerProxy.Instance.Stone ;
        }
        else if (RES_TYPE == ResourceConstants.ORE)
        {
            return PlayerProxy.Instance.Ore;
        }
        return 0;
    }
    void SetCount()
    {
        isLock = true;
        txtNum.value = CurrentCount.FormatWithComma();
        // The zero check avoids 0/0 when stock is zero, which would give NaN.
        slider.value = CurrentCount == 0 ? 0 : (CurrentCount * 1.0f / TotalCount);
        sliderValue = slider.value;
        isLock = false;
    }

    /// <summary>
    /// Past the stock, the count is restored and the method returns without touching the display.
    /// </summary>
    public void OnAdd()
    {
        CurrentCount += 1;
        if (CurrentCount > TotalCount)
        {
            CurrentCount = TotalCount;
            return;
        }
        else
        {
            CurrentCount = getCapacityFunc((int)RES_TYPE, CurrentCount);
        }

        SetCount();
    }

    /// <summary>
    /// Below zero, the count is reset to 0 and nothing else changes.
    /// </summary>
    public void OnSub()
    {
        CurrentCount -= 1;
        if (CurrentCount < 0)
        {
            CurrentCount = 0;
            return;
        }
        else
        {
            CurrentCount = getCapacityFunc((int)RES_TYPE, CurrentCount);
        }

        SetCount();
    }

    public void OnSlider()
    {
        //if 值无变化 then return
        if (sliderValue == slider.value)
        {
            return;
        }
        if (isLock) return;
        // Rounds up; for example, stock 1,000 at slider 0.3333 asks for 334 before the capacity
        // check.
        CurrentCount = Mathf.CeilToInt(TotalCount * slider.value);
        CurrentCount = getCapacityFunc((int)RES_TYPE, CurrentCount);
        SetCount();
    }

    //重置
    public void Clear()
    {
        CurrentCount = 0;
        InitUI();
    }

    public delegate int GetResourceCapacity(int type, int currentCount);
    public ResourceConstants RES_TYPE;

    /// <summary>
    /// 当用户输入改变数字的时候
    /// </summary>
    public void OnInputChangeValue()
    {
        if (isLock) return;
        if (string.IsNullOrEmpty(txtNum.value))
        {
            txtNum.value = "0";
        }
        int num = 0;
        // Accepts comma separators, so "1,500" parses to 1500, and unparseable text leaves 0. The
        // value is then clamped to the current stock.
        int.TryParse(txtNum.value, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out num);
        int value = Mathf.Clamp(num, 0, GetTotal());

        CurrentCount = value;
        CurrentCount = getCapacityFunc((int)RES_TYPE, CurrentCount);
        SetCount();

    }
}
