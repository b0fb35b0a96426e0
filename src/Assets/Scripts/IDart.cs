/*
 * Base class for every dart kind. Start caches the components, the game root and three sounds.
 * Update keeps the last two positions so GetDirection can report the direction of travel, and
 * Action refuses throws while ismove is set before sending DART_THROW. The effect methods spawn
 * short-lived prefabs under the game root, at most one of each name at a time. DartsHit reads
 * DARTS_TYPE, force, objDirection and hitCount from here.
 */
using UnityEngine;

public abstract class IDart : MonoBehaviour
{
    /// <summary>
    /// Compared as a string by DartsHit and Enemy against "WhirlDarts", "BombDarts" and
    /// "SplitDarts".
    /// </summary>
    public string DARTS_TYPE;
    public bool objDirection;
    public float force = 1500f;
    protected Transform son;
    protected Rigidbody rig;
    protected BoxCollider box;
    protected GameObject _model;

    //飞镖位置
    protected Vector3 _defaultPosition;
    //飞镖角度
    protected Quaternion _defaultRotation;
    public int hitCount = 0;

    /// <summary>
    /// Direction is the step between the last two Update positions; if the dart did not move, it
    /// normalises to the zero vector.
    /// </summary>
    private Vector3 prevPos;
    private Vector3 currPos;

    protected AudioSource _audioSource;
    public bool ismove = false;
    public SoundManager _soundManager;

    public AudioClip throwAudio;
    public AudioClip slashAudio;
    private AudioClip bombAudio;

    private Transform _root;

    protected void Start()
    {
        son = this.transform;
        rig = GetComponent<Rigidbody>();
        box = GetComponent<BoxCollider>();

        _root = Manager.Get<Game>().root;
        _audioSource = GetComponent<AudioSource>();
        _soundManager = Manager.Get<SoundManager>();

        throwAudio = _soundManager.GetAudioSound("throw");
        slashAudio = _soundManager.GetAudioSound("slash");
        bombAudio = _soundManager.GetAudioSound("bomb");

        _model = transform.Find("model").gameObject;
        // World position and model rotation are captured once, on the first frame.
        _defaultPosition = this.transform.position;
        _defaultRotation = _model.transform.rotation;
    }

    protected void Update()
    {
        this.prevPos = this.currPos;
        this.currPos = this.transform.position;
    }

    public Vector3 GetDirection()
    {
        Vector3 dis = this.currPos - this.prevPos;
        return dis.normalized;
    }

    /// <summary>
    /// The base refuses while ismove is true and otherwise dispatches DART_THROW with the
    /// direction; it launches nothing itself.
    /// </summary>
    public virtual bool Action(Vector3 dir)
    {
        if (ismove)
        {
            return false;
        }

        Manager.Get<EventSystem>().Dispatch(GameEvent.DART_THROW, dir, false);
        return true;
    }

    public void PlaySlashAudio()
    {
        _soundManager.PlayAudioSound(_audioSource, slashAudio);
    }

    public void PlayBombAudio()
    {
        _soundManager.PlayAudioSound(_audioSource, bombAudio);
    }

    public void hitEffect()
    {
        // Instantiate names copies "name(Clone)", so this lookup skips a new effect while the
        // previous one is still within its 0.5 s life.
        if (_root.Find("fx_dartshit(Clone)") == null)
        {
            GameObject fx = Resources.Load("Prefabs/FX/fx_dartshit") as GameObject;
            GameObject go = GameObject.Instantiate<GameObject>(fx);
            go.transform.position = this.transform.position;
            go.transform.parent = _root;
            GameObject.Destroy(go, 0.5f);
        }
    }

    public void bombEffect()
    {
        if (_root.Find("explodeFX(Clone)") == null)
        {
            PlayBombAudio();
            GameObject fx = Resources.Load("Prefabs/Bomb/explodeFX") as GameObject;
            ParticleSystem particle = GameObject.Instantiate<GameObject>(fx).GetComponent<ParticleSystem>();
            particle.transform.position = this.transform.position;
            particle.transform.parent = _root;
            particle.Play();
            GameObject.Destroy(particle.gameObject, 0.5f);
        }
    }

    public void createBombPrefabs(GameObject other)
    {
        if (_root.Find("BombPrefabs(Clone)") == null)
        {
            GameObject go = GameObject.Instantiate<GameObject>(Resources.Load("Prefabs/Bomb/BombPrefabs") as GameObject);
            // The blast is placed at the given object, not at the dart.
            go.transform.position = other.gameObject.transform.position;
            go.transform.parent = _root;
            GameObject.Destroy(go, 0.5f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Utils.Vibrate(10);

        // Only the EnemyBack tag is handled from the dart's side; enemies route their own triggers
        // in Enemy.OnTriggerEnter.
        if (other.tag == "EnemyBack")
        {
            if (DARTS_TYPE == "WhirlDarts")
            {
                DartsHit.WhirlDartsHit(this.gameObject, other.gameObject);
            }
            else if (DARTS_TYPE == "SplitDarts")
            {
                DartsHit.SplitDartsHit(this.gameObject, other.gameObject);
            }
            else if (DARTS_TYPE == "BombDarts")
            {
                DartsHit.BombDartsHit(this.gameObject, other.gameObject);
            }
        }
    }
}
