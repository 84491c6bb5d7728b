using UnityEngine;

/// <summary>
/// 实现基本AI功能
/// </summary>
public class AIStatusImplement : MonoBehaviour
{
}
