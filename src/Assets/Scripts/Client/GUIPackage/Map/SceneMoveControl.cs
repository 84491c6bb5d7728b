/*
 * Scrolls scene modules while keeping at most two instances, named partA and partB. Each frame,
 * every live part moves along this object's right axis by a fixed 2 units. When a part's x reaches
 * nextModuleProduceCondition.x, the other slot is filled with a new copy of the first prefab at
 * nextModuleBirthPos. When it reaches lastModuleDisappearCondition.x, the part is destroyed and
 * its slot cleared. The slots are told apart by object name.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// * 场景移动：由两个场景模组之间首尾相拼接组成(场景模块间角度的转向会有一定的限制)，
/// * 且在满足两个Unity坐标点之间的距离不小于场景模块长度时，
/// * 就自动生成下一个场景模块；
/// * 总共在场景模组中只保持两个预制体。
/// </summary>
public class SceneMoveControl : MonoBehaviour
{

    [SerializeField]
    private GameObject[] SceneModulePart;

    private GameObject partA;

    private GameObject partB;
    //场景部件移动的速度
    private float speed = 2;
    /// <summary>
    /// 如果下一个场景出生了则会生成新的
    /// </summary>
    [SerializeField]
    private Vector3 nextModuleProduceCondition;
    /// <summary>
    ///  如果当前的场景x坐标大于这个出生条件，场景消失了
    /// </summary>
    [SerializeField]
    private Vector3 lastModuleDisappearCondition;
    /// <summary>
    ///  下一个出生点坐标
    /// </summary>
    [SerializeField]
    private Vector3 nextModuleBirthPos;
    void Start()
    {
        // Only SceneModulePart[0] is ever instantiated, and partA starts at the world origin.
        partA = Instantiate(SceneModulePart[0], Vector3.zero, SceneModulePart[0].transform.rotation) as GameObject;
        partA.transform.parent = transform;
        partA.transform.name = "partA";
    }

    void Update()
    {

        if (partA != null)
        {
            UpdateSceneModuleMove(partA.transform);
            UpdateSceneMoveControl(partA.transform);
        }

        if (partB != null)
        {
            UpdateSceneModuleMove(partB.transform);
            UpdateSceneMoveControl(partB.transform);
        }
    }

    private void UpdateSceneMoveControl(Transform parts)
    {
        // Both checks run for every part each frame; spawning is skipped while the other slot is
        // still occupied.
        if (parts.position.x >= nextModuleProduceCondition.x)
        {
            AssembleSceneModule(parts.name);
        }

        if (parts.position.x >= lastModuleDisappearCondition.x)
        {
            DestorySceneModule(parts);

        }
    }

    private void UpdateSceneModuleMove(Transform parts)
    {
        parts.position += transform.right * speed;
    }
    /// <summary>
    /// * 场景移动：由两个场景模组之间首尾相拼接组成(场景模块间角度的转向会有一定的限制)，
    /// * 且在满足两个Unity坐标点之间的距离不小于场景模块长度时，
    /// * 就自动生成下一个场景模块；
    /// </summary>
    private void AssembleSceneModule(string partsname)
    {
        // A part fills only the opposite slot, so partA spawns partB and partB spawns partA, and
        // no more than two exist.
        if (partsname == "partA")
        {
            if (partB != null)
            {
                return;
            }
            partB = Instantiate(SceneModulePart[0], nextModuleBirthPos, SceneModulePart[0].transform.rotation) as GameObject;
            partB.transform.parent = transform;
            partB.transform.name = "partB";
        }
        else if (partsname == "partB")
        {
            if (partA != null)
            {
                return;
            }
            partA = Instantiate(SceneModulePart[0], nextModuleBirthPos, SceneModulePart[0].transform.rotation) as GameObject;
            partA.transform.parent = transform;
            partA.transform.name = "partA";
        }

    }

    private void DestorySceneModule(Transform parts)
    {
        // Destroy takes effect at the end of the frame, so the name can still be read to clear the
        // matching slot.
        Destroy(parts.gameObject);
        if (parts.name == "partA")
        {
            partA = null;

        }
        if (parts.name == "partB")
        {
            partB = null;
        }
    }
}
