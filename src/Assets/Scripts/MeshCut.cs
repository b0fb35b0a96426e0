/*
 * Hides a hit object behind a burst of pieces: 2 for Cut and 6 for ExplodeCut. Each piece sits at
 * point under Game's root, wears the object's material, and is pushed along dir. Pieces are
 * destroyed after pieceLifeTime. The original keeps existing with its renderer switched off.
 */
using UnityEngine;

/// <summary>
/// 切割：被击中的物体碎成几块，沿 dir 飞出，几秒后移除。
/// 碎块带着物体的材质（这里没有网格可切）
/// </summary>
public class MeshCut : MonoBehaviour
{
    public float pieceLifeTime = 3f;

    public void Cut(GameObject obj, Vector3 point, float force, Vector3 dir)
    {
        CreatePieces(obj, point, force, dir, 2);
    }

    public void ExplodeCut(GameObject obj, Vector3 point, float force, Vector3 dir)
    {
        CreatePieces(obj, point, force, dir, 6);
    }

    private void CreatePieces(GameObject obj, Vector3 point, float force, Vector3 dir, int count)
    {
        Renderer renderer = obj.GetComponent<Renderer>();
        for (int i = 0; i < count; i++)
        {
            GameObject piece = new GameObject(obj.name + "_piece" + i);
            piece.transform.parent = Manager.Get<Game>().root;
            piece.transform.position = point;
            piece.AddComponent<MeshRenderer>().material = renderer.material;
            // The impulse is (dir plus a random offset of up to 0.5) × force × 0.008, so force 500
            // along a unit dir gives a push of about 4.
            piece.AddComponent<Rigidbody>().AddForce((dir + Random.insideUnitSphere * 0.5f) * force * 0.008f, ForceMode.Impulse);
            GameObject.Destroy(piece, pieceLifeTime);
        }
        renderer.enabled = false;
    }
}
