/*
 * Static text field and keyboard API polled by IosNativeInput, whose getters report an empty
 * state: enable, active and done are false, frame and keyboard height are zero, and text is null.
 */
using UnityEngine;

public class TextField
{
	/// <summary>
	/// Rectangle given as x, y, width and height floats.
	/// </summary>
	public struct CGRectStruct
	{
		public float x;
		public float y;
		public float w;
		public float h;
	}
	
	private static bool _enable = false;
	
	public static bool enable {
		get {
			return _enable;
		}
	}
	
	public static void init()
	{
	}

	public static void destroy()
	{
	}
	
    public static void setFrame(float x, float y, float w, float h)
	{
	}
	
	public static Rect frame() 
	{
		return new Rect(0, 0, 0, 0);
	}

	public static void setActive(bool active)
	{
	}

	public static bool active()
	{
		return false;
	}

	public static float keyboardHeight()
	{
		return 0;
	}
	
	public static string text()
	{
		return null;
	}

	public static void setText(string text)
	{
	}
		
	public static void setDefaultText(string text)
	{
	}
	
	private static bool _done = false;
	
	public static bool done {
		get {
			return _done;
		}
        // Readable from anywhere but settable only inside this class.
        private set {
            _done = value;
        }
	}
	
	public static bool keyboardWillShow()
	{
			return false;
	}
	
	public static bool keyboardWillHide()
	{
			return false;
	}
}
