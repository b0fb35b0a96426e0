/*
 * Counts throws and shows count over the three-star limit, keeping each star icon on while count
 * is within its limit. For example, with Reset(3, 5) and count 4, the text is "4/3", star3 is off
 * and star2 is on.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 投掷次数进度：对照三星和两星的次数
/// </summary>
public class ProgressNodeUI : MonoBehaviour
{
    public int count;
    int _threeStars;
    int _twoStars;
    Text _text;
    GameObject _star3;
    GameObject _star2;

    public void Init()
    {
        _text = transform.Find("Text").GetComponent<Text>();
        _star3 = transform.Find("star3").gameObject;
        _star2 = transform.Find("star2").gameObject;
    }

    public void Reset(int goods, int max)
    {
        count = 0;
        _threeStars = goods;
        _twoStars = max;
        refresh();
    }

    public void AddCount()
    {
        count++;
        refresh();
    }

    void refresh()
    {
        _text.text = string.Format("{0}/{1}", count, _threeStars);
        _star3.SetActive(count <= _threeStars);
        _star2.SetActive(count <= _twoStars);
    }
}
