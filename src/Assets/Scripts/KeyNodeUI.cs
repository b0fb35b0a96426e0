/*
 * Shows three key slots, each lit through its "on" child; Init sets the slots from a saved count,
 * and AddKey lights the next slot with a "getKey" animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeyNodeUI : MonoBehaviour {

  int _count;

  List<Transform> _keys = new List<Transform>();

	public void Init(int count)
  {
    _count = count;
    _keys.Clear();

    for (int i = 1; i <= 3; i++)
    {
      Transform t = transform.Find("key" + i);
      t.Find("on").gameObject.SetActive(i <= _count);
      _keys.Add(t);
    }
	}
	
	public void AddKey()
  {
    if (_count >= _keys.Count) return;
    Transform t = _keys[_count].Find("on");
    t.gameObject.SetActive(true);
    t.GetComponent<Animator>().Play("getKey");
    _count++;
	}

}
