/*
 * Wraps one pack button's UI children: callers set the pack name, clear count, lock image and
 * text, and clear marker, and fetch the Button to add click handlers. Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackButtonScript : MonoBehaviour {

	public Text PackName;
	public Text ClearNum;
	public GameObject LockImage;
	public Text LockText;
	public Button PackButton;
	public GameObject ClearImage;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}


	public void SetPackName(string name)
	{
		PackName.text = name;

	}

	public void SetClearNum(string s)
	{
		ClearNum.text = s;
	}

	public void SetLockImage(bool b)
	{
		LockImage.SetActive (b);
	}

    public void SetLockText(string Text)
    {
        LockText.text = Text;
    }

	public Button GetPackButton() {
		return PackButton;
	}

    public void SetClearImage(bool b)
    {
        ClearImage.SetActive(b);
    }
}
