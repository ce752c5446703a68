/// <summary>
/// What a text is checked for banned words as; any code but 0 (chat) also catches spaced-out words.
/// </summary>
public enum CHATSENSITIVEWORDSCODE
{
	PLAYER_NAME = 1,
}
