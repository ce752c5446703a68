using UnityEngine;
using SELSAVIO;
using WelveLia;
using SELSAVIO.I18N;


//Chat UI
public class Chat : MonoBehaviour
{
	public GKListView listview;
	public UIButton sendButton;
	public UIInput inputTxt;
	public UILabel lblSendText;
	public ChatEmojiPanel emojiPanel;
	/// <summary>
	/// Other players' messages use cellPrefabs, and the player's own messages use selfCellPrefabs.
	/// </summary>
	public ChatMessageListItem cellPrefabs;
	public ChatMessageListItem selfCellPrefabs;
	public ListViewItemMoreLoading itemMoreTemplate;

	// Use this for initialization
	void Start()
	{
		// Sets the input placeholder from the localized chat label.
		inputTxt.defaultText = I18n.T("chat.default.label");
	}

	// Update is called once per frame
	void Update()
	{
	}
	
}
