/*
 * Buff list window. After one frame it loads the BuffSlot prefab and creates a pooled slot for
 * each entry in the player's BUFF_INFO dictionary, then runs the layout. UpdateDisplay adds a slot
 * when it is handed a CMD_G_BuffData, then stacks all slots 100 units apart. RemoveBuff and
 * OnDestroy return slots to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BuffList : MasterWnd 
{
    public UIPanel pnClip;
    /// <summary>
    /// Slots in display order; each one is named after its buff group.
    /// </summary>
    List<BuffSlot> listBuff = new List<BuffSlot>();
    protected override void OnDestroy()
    {
        foreach(BuffSlot slot in listBuff)
            slot.DestroyPooled();
        base.OnDestroy();
    }

    protected override IEnumerator InitDisplay()
    {
        yield return 1;

        AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/BuffSlot", delegate(GameObject go)
        {
            Dictionary<Int64, ValueType> dictTemp = PlayerData.MyData.GetDict((int)PlayerCmdType.BUFF_INFO);
            foreach (CMD_G_BuffData Data in dictTemp.Values)
            {
                BuffSlot slot = BaseSlot.CreatePooled(pnClip.gameObject, go, Data) as BuffSlot;
                slot.name = Data.iGroup.ToString();
                listBuff.Add(slot);
            }
            UpdateDisplay(null);
        });
    }

    /// <summary>
    /// Returns the slot to the pool and runs the layout again, so the gap closes.
    /// </summary>
    public void RemoveBuff(BuffSlot slot)
    {
        Debug.Log("RemoveBuff : Group = " + slot.name);
        listBuff.Remove(slot);
        slot.DestroyPooled();
        UpdateDisplay(null);
    }
    

    public override void UpdateDisplay(System.Object obj)
    {
        if (obj is CMD_G_BuffData)
        {
            CMD_G_BuffData addBuffData = (CMD_G_BuffData)obj;

            GameObject go = AssetBundleLoader.GetPrefab("DynamicPrefabs/UIUnit/BuffSlot");

            BuffSlot newSlot = BaseSlot.CreatePooled(pnClip.gameObject, go, addBuffData) as BuffSlot;
            newSlot.name = addBuffData.iGroup.ToString();
            listBuff.Add(newSlot);
        }

        // Stacks every slot from the top down; for example, the third slot (i = 2) goes to y =
        // -200.
        for (int i = 0; i < listBuff.Count; ++i)
        {
            listBuff[i].transform.localPosition = new Vector3(0, -100 * i, 0);
        }
    }
}
