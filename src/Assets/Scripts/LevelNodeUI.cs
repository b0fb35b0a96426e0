/*
 * Level marker: Init caches its Special, Done and Text children, and SetLevel and SetDone toggle
 * them. Special shows only when spec is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNodeUI : MonoBehaviour {

  GameObject _done;
  GameObject _special;
  Text _text;


	public void Init () {
    _special = transform.Find("Special").gameObject;
    _done = transform.Find("Done").gameObject;
    _text = transform.Find("Text").GetComponent<Text>();
  }

  public void SetLevel(int level, int spec)
  {
    _special.SetActive(spec == 0);
    _text.text = level.ToString();
  }

  public void SetDone(bool done)
  {
    _done.SetActive(done);
  }

  void Update()
  {

  }
}
