/*
 * A MonoBehaviour whose Start and Update bodies are both empty.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class EnemyKilledText : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
    }
}
