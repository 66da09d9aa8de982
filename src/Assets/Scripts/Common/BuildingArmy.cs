using UnityEngine;
using System.Collections.Generic;//集合使用到List集合
using System.Runtime.InteropServices; //动态链接库
using Pathfinding;

/// <summary>
/// Panel variant that runs Init on Start. Everything else comes from BaseBuildingPanel.
/// </summary>
public class BuildingArmy : BaseBuildingPanel
{

    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

}
