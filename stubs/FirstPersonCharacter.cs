// Stand-in for the first-person character of Unity's sample assets: it only holds the speeds
// that Crouch_Scr reads and sets. The host moves the player's transform itself.
public class FirstPersonCharacter : UnityEngine.MonoBehaviour
{
	public float runSpeed = 8, walkSpeed = 4;
}
