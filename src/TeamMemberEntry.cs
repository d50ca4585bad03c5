using UnityEngine;

/// <summary>
/// One gang member in the edit-team popup: its name and whether it is picked to fight. A tap goes
/// to TeamManager, which selects it and picks or benches it.
/// </summary>
public class TeamMemberEntry : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel statusLabel;

	public CharacterData cdata { get; private set; }

	private bool _isPicked;
	public bool isPicked {
		get { return _isPicked; }
		set {
			_isPicked = value;
			statusLabel.text = Localization.Get(value ? "TeamMemberIn" : "TeamMemberOut");
		}
	}

	public void SetMember(CharacterData cdata, bool isPicked)
	{
		this.cdata = cdata;
		nameLabel.text = cdata.userName;
		this.isPicked = isPicked;
	}

	void OnClick()
	{
		AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
		TeamManager.instance.OnClickMember(this);
	}
}
