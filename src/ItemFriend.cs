using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the friend list: shows the friend's name.
/// </summary>
public class ItemFriend : MonoBehaviour {

	public Text _name;
	public string id;

	public void AddUser(string id, string name){
		this.id = id;
		_name.text = name;
	}
}
