/*
 * Plays a texture flipbook on this object's own material: every _interval seconds it shows the
 * next entry of _texs, and after the last one it destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisappearFX : MonoBehaviour
{
    public List<Texture> _texs;
    private Material _mat;
    private float _elapsedTime;
    private int _currID;
    public float _interval = 0.1f;

    void Start()
    {
        _mat = this.gameObject.GetComponent<Renderer>().material;
        _mat.mainTexture = _texs[_currID];
    }

    void Update()
    {
        _elapsedTime += Time.deltaTime;

        if (_elapsedTime >= _interval)
        {
            _currID++;

            // With 4 textures at 0.1 s each, the object lasts about 0.4 s.
            if (_currID >= _texs.Count)
            {
                Destroy(this.gameObject);
                return;
            }

            _mat.mainTexture = _texs[_currID];
            _elapsedTime = 0f;
        }
    }
}
