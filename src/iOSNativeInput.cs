/*
 * On iPhone, stands in for an NGUI UIInput with the native TextField and mirrors text and keyboard
 * state between them; on other platforms the Unity callbacks return at once. Selecting the widget
 * hides its label, opens the field at the label's screen bounds and copies the text in. While the
 * widget is selected, Update copies the native text back each frame, and on every iPhone frame it
 * raises the show, hide and height-change handlers. Deselecting starts a five-frame countdown
 * before hiding, and hiding copies the final text back and destroys the native field.
 */
using System;
using UnityEngine;

public class IosNativeInput : MonoBehaviour
{
	private bool mIsShow;
	private UIInput mInput;
	private bool mIsSelected;
	private int mLastKeyboardHeight;
	/// <summary>
	/// Frames to wait after deselection before hiding; mShouldHideKeyborad is -1 when no countdown
	/// is running.
	/// </summary>
	private const int KEYBOARDHIDEAFTERSELECT = 5;	
	private int mShouldHideKeyborad = -1;
	
	public KeyboardWillShowEvent mKeyboardWillShowHandler;
	public KeyboardWillHideEvent mKeyboardWillHideHandler;
	public KeyboardChangeEvent mKeyboardChangeHandler;

	private bool isComputeBound = false;
	private Bounds inputbounds;
	
	void Start() {
		if (Application.platform != RuntimePlatform.IPhonePlayer) {
			return;
		}
		
		mInput = GetComponent<UIInput>();
		if (mInput.enabled) {
			mInput.enabled = false;
		}
	}
	
	void  Update()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer) {
			return;
		}
		
		// The UIInput is looked up again and re-disabled every frame, not only in Start.
		mInput = this.GetComponent<UIInput>();
		if (mInput.enabled)
		{
			mInput.enabled = false;
		}
		
		if (mIsSelected) {
			mInput.value = TextField.text();
			
			// A height change is reported only while the keyboard is shown and only when the
			// rounded height differs from the last one reported.
			if (mIsShow && mLastKeyboardHeight != KeyboardHeight())
			{
				mLastKeyboardHeight = KeyboardHeight();
				if (mKeyboardChangeHandler != null)
				{
					mKeyboardChangeHandler(mLastKeyboardHeight);
				}
			}
		}
		
		if (TextField.keyboardWillHide ())
		{	
			OnkeyboardHide ();
		}
		
		if (TextField.keyboardWillShow())
		{
			OnKeyboardShow ();
		}
		
        // Countdown trace: set to 5 on deselect, it reaches 0 on the fifth Update, which hides;
        // the next frame takes it to -1, where it stays.
        if (mShouldHideKeyborad >= 0)
        {
            mShouldHideKeyborad--;
        }
        
        if (mShouldHideKeyborad == 0)
        {
            OnkeyboardHide();
        }
	}
	
	public void CloseNativeInput ()
	{
		OnkeyboardHide ();
	}
	
	void OnDisable ()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer) {
			return;
		}
		
		OnkeyboardHide ();
        // Resetting the countdown stops a pending hide from firing after the object is enabled
        // again.
        mShouldHideKeyborad = -1;
	}
	
	public void OnDestroy()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer) {
			return;
		}
		
		if (TextField.enable)
		{
			TextField.destroy ();
		}
	}
	
	void OnSelect (bool isSelected)
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer) {
			return;
		}
		
		mIsSelected = isSelected;
        if (isSelected) {
            // The label's renderer is hidden while the native field shows the text, and
            // OnkeyboardHide turns it back on.
            if (null != mInput && null != mInput.label && null != mInput.label.GetComponent<Renderer>()) {
                mInput.label.GetComponent<Renderer>().enabled = false;
            }
			
			TextField.init ();

			UpdateTextFieldFrame();
			TextField.setText (mInput.value);
			TextField.setActive (true);
			TextField.setDefaultText (mInput.defaultText);

            mShouldHideKeyborad = -1;
        }
        else {
			
            // Reselecting within five frames sets the counter back to -1 and cancels the pending
            // hide.
            mShouldHideKeyborad = KEYBOARDHIDEAFTERSELECT;
		}
	}
	
	private int KeyboardHeight()
	{
		float height = TextField.keyboardHeight ();
		// Convert.ToInt32 rounds to the nearest integer, with halves going to the even neighbour.
		return Convert.ToInt32(height);
	}
	
	private void UpdateTextFieldFrame()
	{
		// The bounds are computed from the first child UILabel on the first selection and reused
		// on later ones.
		if(!isComputeBound)
		{
			inputbounds = CalculateWidgetScreenBounds(this.gameObject.GetComponentInChildren<UILabel>().gameObject.transform);
			isComputeBound = true;
		}
		TextField.setFrame (inputbounds.min.x, inputbounds.min.y, inputbounds.size.x, inputbounds.size.y);
	}
	
	private void OnKeyboardShow ()
	{
		// mIsShow makes the show handler fire once per showing, even if keyboardWillShow stays
		// true over several frames.
		if (!mIsShow) {
			mIsShow = true;
			if (null != mKeyboardWillShowHandler) {
				mKeyboardWillShowHandler(KeyboardHeight());
			}
		}
	}
	
	private void OnkeyboardHide ()
	{
		// Only acts while shown, so calls from Update, OnDisable and CloseNativeInput do nothing
		// until the next show.
		if (mIsShow) {
			mIsShow = false;
			
			// Clears the NGUI selection only if it still points at this object.
			if (UICamera.selectedObject == gameObject) {
				UICamera.selectedObject = null;
			}
			
			if (null != mKeyboardWillHideHandler) {
				mKeyboardWillHideHandler();
			}
			
			if (null != mInput && null != mInput.label && null != mInput.label.GetComponent<Renderer>()) {
                mInput.label.GetComponent<Renderer>().enabled = true;
            }
			
			// The native text is read back before the field is deactivated and destroyed.
			if (TextField.enable) 
			{	
				mInput.value = TextField.text ();				
				TextField.setActive (false);
				TextField.destroy();
			}
		}
	}

	/// <summary>
	/// Returns the screen-space box around every UIWidget under child, inactive ones included, with
	/// y measured down from the top of the screen. Each widget's four corners are offset by its
	/// pivot, moved to world space, projected by UICamera.currentCamera and flipped with
	/// Screen.height - y. The first corner seeds the bounds and the other corners are encapsulated.
	/// With no widgets the result is a zero-size box at the origin.
	/// </summary>
	public static Bounds CalculateWidgetScreenBounds(Transform child)
	{
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>(true);
		Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
		bool isSet = true;
		
		for (int i = 0, cnt = widgets.Length; i < cnt; ++i)
		{
			UIWidget w = widgets[i];
			Vector2 relativeSize = w.localSize;
			Vector2 pivotOffset = w.pivotOffset;
			Transform wt = w.cachedTransform;
			
			// Example: pivotOffset (0.5, 0.5) and size 100 by 40 give x = 100 and y = 0, so with
			// half sizes 50 and 20 the corners span 50 to 150 and -20 to 20.
			float x = (pivotOffset.x + 0.5f) * relativeSize.x;
			float y = (pivotOffset.y - 0.5f) * relativeSize.y;

			relativeSize *= 0.5f;

			Vector3 v = new Vector3(x - relativeSize.x, y - relativeSize.y, 0f);
			v = wt.TransformPoint(v);
			v = UICamera.currentCamera.WorldToScreenPoint(v);
			// Flipping y makes the bounds passed to TextField.setFrame measure from the top of the
			// screen.
			v.y = Screen.height - v.y;
			
			if (isSet)
			{
				isSet = false;
				bounds = new Bounds(v, Vector3.zero);
			}
			else
			{
				bounds.Encapsulate(v);
			}
			
			v = new Vector3(x - relativeSize.x, y + relativeSize.y, 0f);
			v = wt.TransformPoint(v);
			v = UICamera.currentCamera.WorldToScreenPoint(v);
			v.y = Screen.height - v.y;
			bounds.Encapsulate(v);
			
			v = new Vector3(x + relativeSize.x, y - relativeSize.y, 0f);
			v = wt.TransformPoint(v);
			v = UICamera.currentCamera.WorldToScreenPoint(v);
			v.y = Screen.height - v.y;
			bounds.Encapsulate(v);
			
			v = new Vector3(x + relativeSize.x, y + relativeSize.y, 0f);
			v = wt.TransformPoint(v);
			v = UICamera.currentCamera.WorldToScreenPoint(v);
			v.y = Screen.height - v.y;
			bounds.Encapsulate(v);
		}
		
		return bounds;
	}
}
