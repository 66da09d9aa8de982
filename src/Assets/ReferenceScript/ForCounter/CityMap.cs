/*
 * Holds a fixed city graph of numbered nodes with 2D positions and undirected edges, finds
 * fewest-hop routes over it, and tracks which nodes are claimed by a CityObject. InitMap builds
 * the static tables once, and each CityMap Awake then resets occupancy so every node starts empty.
 * FindPath appends the nodes from start to end to a list the caller supplies, and CityMapMove
 * walks that list. SetBoxFull, SetBoxEmpty and RandEmptyBoxID keep the claimed and unclaimed ID
 * sets in step as objects pick destinations. All state is static, so every CityMap component and
 * every caller shares one map, one set of search scratch and one occupancy table.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityMap : MonoBehaviour
{
    /// <summary>
    /// Guards InitMap so the tables are built once per run; a second pass would throw on the
    /// duplicate keys passed to Dictionary.Add.
    /// </summary>
    static bool m_bInit = false;

    /// <summary>
    /// Search frontier for FindPath. Nodes are taken from the front and appended at the back, so
    /// they are expanded in the order they were reached.
    /// </summary>
    static List<NodeDataEx> openList = new List<NodeDataEx>();

    /// <summary>
    /// IDs already expanded in the current FindPath call, cleared at the start of each search.
    /// </summary>
    static Dictionary<int, NodeDataEx> closeList = new Dictionary<int, NodeDataEx>();

    /// <summary>
    /// ID-to-node lookup; InitMap also fills each node's AdjacencyPointID from m_edgeDatas.
    /// </summary>
    static Dictionary<int, NodeDataEx> m_cityMap = new Dictionary<int, NodeDataEx>();

    /// <summary>
    /// Per-node scratch for FindPath: iF holds the hop count from start and iParentID the previous
    /// node. Entries survive between searches and are overwritten when a node is first reached.
    /// </summary>
    static Dictionary<int, MapNode> positionCode = new Dictionary<int, MapNode>();

    /// <summary>
    /// Maps a node ID to the CityObject that has claimed it as its destination.
    /// </summary>
    static private Dictionary<int, CityObject> m_fullMapID = new Dictionary<int, CityObject>();

    /// <summary>
    /// IDs with no claimant. Awake seeds it with every node, and SetBoxFull and SetBoxEmpty move
    /// IDs out and back in.
    /// </summary>
    static private List<int> m_emptyMapID = new List<int>();

    //Position
    static public NodeDataEx[] m_nodeDatas = new NodeDataEx[]
    {
        new NodeDataEx(   1,-4.2f,157.6f     ),
        new NodeDataEx(   2,-177.5f,-19.9f   ),
        new NodeDataEx(   6,-302.6607f,-219.8991f),
        new NodeDataEx(   7,-569.476f,-94.50161f ),
        new NodeDataEx(   8,90.15924f,-129.8392f),
        new NodeDataEx(  10,-355.7f,298.8f   ),
        new NodeDataEx(  11,-78.03303f,-374.1429f),
        new NodeDataEx(  12,-292.4f,140.6f),
        new NodeDataEx(  13,254.7437f,35.6036f ),
        new NodeDataEx(  14,528,157.04f      ),
        new NodeDataEx(  15,-66.83572f,-48.39f   ),
        new NodeDataEx(  16,314.7722f,-267.0641f  ),
        new NodeDataEx(  17,-667.1174f,-211.3236f ),
        new NodeDataEx(  18,-238.3447f,-108.4182f ),
        new NodeDataEx(  19,-182.6047f,-254.201f),
        new NodeDataEx(  20,-521.3352f,-262.7764f),
        new NodeDataEx(  21,-118.2888f,-151.2955f ),
        new NodeDataEx(  22,200.0987f,-231.9256f  ),
        new NodeDataEx(  104,10.34294f,-254.201f   ),
        new NodeDataEx(  105,359.6f,213     	 ),
        new NodeDataEx(  106,-392.7029f,-82.69205f),
        new NodeDataEx(  107,439.6f,-18.2f     	 ),
        new NodeDataEx(  108,-581.9f,105.4f      ),

        new NodeDataEx(  201,-144.0142f,298.9155f),
        new NodeDataEx(  202,-169.7f,260.96f ),
        new NodeDataEx(  203,-96.80865f,241.2014f),
        new NodeDataEx(  205,-197.6f,82.19f     	 ),
        new NodeDataEx(  206,-107.5577f,60.75135f),
        new NodeDataEx(  207,-60.39267f,125.0672f),
        new NodeDataEx(  208,-29.35f,114.3f  ),
        new NodeDataEx(  209,69.26773f,15.68234f   ),
        new NodeDataEx(  210,213.83f,-27.19498f   ),
        new NodeDataEx(  211,252.4f,-36      	 ),
        new NodeDataEx(  212,409.11f,-79.1f     	 ),
        new NodeDataEx(  213,139.5115f, -189.0139f ),
        new NodeDataEx(  216,83.11026f,-277.0514f ),
        new NodeDataEx(  217,11.04202f,-261.3843f ),
        new NodeDataEx(  218,-82.95999f,-236.3171f),
        new NodeDataEx(  219,-60.7f,-198.32f  ),
        new NodeDataEx(  220,-23.4f,-142.2f),
        new NodeDataEx(  221,-0.02359641f,-95.44722f),
        new NodeDataEx(  222,-78.91895f,-72.07082f ),
        new NodeDataEx(  223,-207.4892f,-34.08415f ),
        new NodeDataEx(  224,-268.8522f,-16.55188f),
        new NodeDataEx(  225,-338.9814f,-121.7456f),
        new NodeDataEx(  226,-265.9301f,-139.2779f),
        new NodeDataEx(  227,-134.4378f,-174.3425f),
        new NodeDataEx(  228,-391.5782f,-197.7189f),
        new NodeDataEx(  231,-169.8f,-343.2f),
        new NodeDataEx(  232,-464.6295f,-299.9907f),
        new NodeDataEx(  233,-622.4201f,-256.1599f),
        new NodeDataEx(  234,-677.939f,-235.7056f),
        new NodeDataEx(  235,-531.8365f,-285.3804f),
        new NodeDataEx(  236,-531.8365f,-136.3559f),
        new NodeDataEx(  237,-590.2776f,-112.9794f),
        new NodeDataEx(  238,-485.0838f,-77.91485f),
        new NodeDataEx(  239,-302.1f,117.6f),
        new NodeDataEx(  240,-292.4f,140.6f),
        new NodeDataEx(  241,-428.9f,166.4f),
        new NodeDataEx(  242,-511.8f,86.1f),
        new NodeDataEx(  243,-581.9f,105.4f),
        new NodeDataEx(  244,57.53216f,-165.5841f),
        new NodeDataEx(  245,90.15924f,-129.8392f),
        new NodeDataEx(  246,189.4f,-139.65f),
        new NodeDataEx(  247,309.5802f,-173.9872f),
        new NodeDataEx(  248,258.0744f,-251.2459f),
        new NodeDataEx(  249,-184.0171f,-165.4029f),
        new NodeDataEx(  250,-239.8151f,-238.3694f),
        new NodeDataEx(  251,300.996f,-45.22264f),
        new NodeDataEx(  252,422.4f,150.6f),
        new NodeDataEx(  253,-410.5165f,-100.31f),
        new NodeDataEx(  254,453.9f,141.6f),
        new NodeDataEx(  255,473.4f,172.4f),
        new NodeDataEx(  256,528,157.04f),
        new NodeDataEx(  257,341.2f,184.1f),
    };

    //Line
    static public EdgeData[] m_edgeDatas = 
    {
        new EdgeData(1,208  ),
        new EdgeData(2,223  ),
        new EdgeData(6,250  ),
        new EdgeData(7,237  ),
        new EdgeData(8,245  ),
        new EdgeData(10,241 ),
        new EdgeData(11,231 ),
        new EdgeData(12,240 ),
        new EdgeData(13,210 ),
        new EdgeData(14,256 ),
        new EdgeData(15,222 ),
        new EdgeData(16,248 ),
        new EdgeData(17,234 ),
        new EdgeData(18,226 ),
        new EdgeData(19,250 ),
        new EdgeData(20,235 ),
        new EdgeData(21,227 ),
        new EdgeData(22,248 ),
        new EdgeData(104,217),
        new EdgeData(105,257),
        new EdgeData(106,253),
        new EdgeData(107,212),
        new EdgeData(108,243),

        new EdgeData(201,202),
        new EdgeData(202,203),
        new EdgeData(203,205),
        new EdgeData(205,206),
        new EdgeData(205,239),
        new EdgeData(205,224),
        new EdgeData(206,207),
        new EdgeData(206,209),
        new EdgeData(207,208),
        new EdgeData(209,210),
        new EdgeData(209,221),
        new EdgeData(210,211),
        new EdgeData(211,251),
        new EdgeData(211,246),
        new EdgeData(212,251),
        new EdgeData(213,216),
        new EdgeData(213,244),
        new EdgeData(213,246),
        new EdgeData(216,217),
        new EdgeData(217,218),
        new EdgeData(218,219),
        new EdgeData(218,231),
        new EdgeData(219,220),
        new EdgeData(219,227),
        new EdgeData(220,221),
        new EdgeData(220,244),
        new EdgeData(221,222),
        new EdgeData(222,223),
        new EdgeData(223,224),
        new EdgeData(224,225),
        new EdgeData(225,226),
        new EdgeData(225,228),
        new EdgeData(225,253),
        new EdgeData(226,249),
        new EdgeData(227,249),
        new EdgeData(228,232),
        new EdgeData(232,235),
        new EdgeData(233,235),
        new EdgeData(233,234),
        new EdgeData(233,236),
        new EdgeData(236,237),
        new EdgeData(236,238),
        new EdgeData(238,253),
        new EdgeData(239,240),
        new EdgeData(239,241),
        new EdgeData(241,242),
        new EdgeData(242,243),
        new EdgeData(244,245),
        new EdgeData(246,247),
        new EdgeData(247,248),
        new EdgeData(249,250),
        new EdgeData(251,252),
        new EdgeData(252,254),
        new EdgeData(252,257),
        new EdgeData(254,255),
        new EdgeData(255,256),

    };

    /// <summary>
    /// Builds m_cityMap and a fresh MapNode for each entry in m_nodeDatas, then records every edge
    /// in both endpoints' adjacency lists, so the graph is undirected. Each ID below 201 has
    /// exactly one edge, to a 2xx node. Several of those pairs share coordinates (8 and 245, 12 and
    /// 240, 14 and 256, 108 and 243), which gives zero-length hops.
    /// </summary>
    public static void InitMap()
    {
        // Later calls, such as one from a second CityMap's Awake, return here and reuse the
        // existing tables.
        if (m_bInit)
        {
            return;
        }
        m_bInit = true;
        foreach (NodeDataEx nodeData in m_nodeDatas)
        {
            m_cityMap.Add(nodeData.iID, nodeData);

            MapNode tempNode = new MapNode();
            tempNode.iID = nodeData.iID;

            positionCode.Add(nodeData.iID, tempNode);
        }

        NodeDataEx value = null;
        foreach (EdgeData edgeData in m_edgeDatas)
        {
            // TryGetValue leaves value null for an ID that is not in m_nodeDatas, so every edge
            // endpoint must be a listed node.
            m_cityMap.TryGetValue(edgeData.iA, out value);
            // Adding both directions lets FindPath cross an edge that is listed only once. An edge
            // listed twice would add the neighbour twice.
            value.AdjacencyPointID.Add(edgeData.iB);
            m_cityMap.TryGetValue(edgeData.iB, out value);
            value.AdjacencyPointID.Add(edgeData.iA);
        }
    }

    /// <summary>
    /// Occupancy is cleared and then reseeded from m_cityMap, so any claims made before this Awake
    /// are dropped and every node counts as empty.
    /// </summary>
    void Awake()
    {
        m_fullMapID.Clear();
        m_emptyMapID.Clear();
        InitMap();
        foreach (NodeDataEx tempNodeEx in m_cityMap.Values)
        {
            m_emptyMapID.Add(tempNodeEx.iID);
        }
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for an unknown ID, unlike GetNodeByID,
    /// which returns null.
    /// </summary>
    static public Vector3 GetPositon(int iPositionID)
    {
        
        return m_cityMap[iPositionID].position;
    }

    /// <summary>
    /// Does the same lookup as GetPositon but returns the whole node, including its adjacency list;
    /// it also throws on an unknown ID.
    /// </summary>
    static public NodeDataEx GetPositionInfo(int iPositionID)
    {
        return m_cityMap[iPositionID];
    }

    /// <summary>
    /// Breadth-first search in which every edge costs 1. Nodes leave openList in the order they
    /// were reached, so the first time end is reached it has the fewest hops from start. On success
    /// the route, start first and end last, is appended to pathList, which is not cleared here.
    /// Example: from 1 to 209 the list gains 1, 208, 207, 206, 209. The static lists are shared, so
    /// calls must not overlap.
    /// </summary>
    public static bool FindPath(int start, int end, List<NodeDataEx> pathList)
    {
        int G = 0;
        openList.Clear();
        closeList.Clear();
        // Equal endpoints give a one-node path without searching.
        if (start == end)
        {
            pathList.Add(m_cityMap[start]);
            return true;
        }
        if (!m_cityMap.ContainsKey(start) || !m_cityMap.ContainsKey(end))
        {
            Debug.LogError("not find");
            return false;
        }
        positionCode[start].iF = 0;
        positionCode[start].iParentID = start;
        openList.Add(m_cityMap[start]);

        while (true)
        {
            // An empty frontier means end is not connected to start.
            if (openList.Count == 0)
            {
                Debug.LogError("not find :start =" + start + "  end = " + end);
                return false;
            }
            // Taking index 0 keeps the queue first-in, first-out.
            NodeDataEx nowNodeData = openList[0];
            closeList.Add(nowNodeData.iID, nowNodeData);
            openList.RemoveAt(0);

            foreach (int genID in nowNodeData.AdjacencyPointID)
            {
                if (closeList.ContainsKey(genID))
                {
                    continue;
                }
                if (!m_cityMap.ContainsKey(genID))
                {
                    continue;
                }
                // If the node is already queued and this route reaches it in fewer hops, it
                // records the new count and parent and moves the node to the back of the queue.
                if (openList.Contains(m_cityMap[genID]))
                {
                    G = positionCode[nowNodeData.iID].iF + 1;
                    if (G < positionCode[genID].iF)
                    {
                        openList.Remove(m_cityMap[genID]);
                        positionCode[genID].iF = G;
                        positionCode[genID].iParentID = nowNodeData.iID;
                        openList.Add(m_cityMap[genID]);
                    }
                }
                else
                {
                    // On first discovery this records the hop count and parent. It stops at once
                    // if the node is end, because later discoveries cannot have fewer hops.
                    positionCode[genID].iF = positionCode[nowNodeData.iID].iF + 1;
                    positionCode[genID].iParentID = nowNodeData.iID;
                    if (genID == end)
                    {
                        // Walks the parents back from end, inserting each node at the front, until
                        // it reaches the node whose parent is start; that node and then start are
                        // inserted last. If end is adjacent to start, the loop does not run and
                        // the result is start, end.
                        int ii = genID;
                        for (; positionCode[ii].iParentID != start; ii = positionCode[ii].iParentID)
                        {
                            pathList.Insert(0, m_cityMap[ii]);
                        }
                        pathList.Insert(0, m_cityMap[ii]);
                        pathList.Insert(0, m_cityMap[start]);
                        return true;
                    }
                    openList.Add(m_cityMap[genID]);
                }
            }
        }
    }

    /// <summary>
    /// Sets the cost fields with a zero heuristic, so iF equals iG. For example, G 3 gives iG 3, iH
    /// 0 and iF 3.
    /// </summary>
    static void SetPositionF(ref MapNode node, int G, int iParentID)
    {
        node.iG = G;
       node.iH = 0;
        node.iF = node.iG + node.iH;
        node.iParentID = iParentID;
    }

    /// <summary>
    /// Building IDs and map IDs are the same number.
    /// </summary>
    static public int  BuildIdToMapId(int buildID)
    {
        return buildID;
    }

    /// <summary>
    /// Returns the squared distance in the x-y plane, with no square root and z ignored. For
    /// example, points (0,0) and (3,4) give 25. Both IDs must exist, because GetPositon throws
    /// otherwise.
    /// </summary>
    static public float GetTowPointLeng(int mapIDA,int mapIDB)
    {
        Vector3 vector3A = CityMap.GetPositon(mapIDA);
        Vector3 vector3B = CityMap.GetPositon(mapIDB);
        return   (vector3A.x - vector3B.x) * (vector3A.x - vector3B.x) + (vector3A.y - vector3B.y) * (vector3A.y - vector3B.y);
    }

    /// <summary>
    /// Returns the object that claimed iMapID, or null when the ID is unclaimed.
    /// </summary>
    static public CityObject GetBoxItem(int iMapID)
    {
        CityObject tempValue = null;
        if (m_fullMapID.ContainsKey(iMapID))
        {
            tempValue =  m_fullMapID[iMapID];
        }
        return tempValue;
    }

    /// <summary>
    /// Replaces any existing claimant and takes the ID out of the unclaimed list; List.Remove does
    /// nothing when the ID is absent.
    /// </summary>
    static public void SetBoxFull(int iMapID,CityObject cityObject)
    {
        if (m_fullMapID.ContainsKey(iMapID))
        {
            m_fullMapID.Remove(iMapID);
        }
        m_fullMapID.Add(iMapID, cityObject);
        m_emptyMapID.Remove(iMapID);
    }

    /// <summary>
    /// Drops the claim and returns the ID to the unclaimed list so RandEmptyBoxID can pick it
    /// again.
    /// </summary>
    static public void SetBoxEmpty(int iMapID)
    {
        m_fullMapID.Remove(iMapID);
        m_emptyMapID.Add(iMapID);
    }

    /// <summary>
    /// Picks a random unclaimed ID. With no unclaimed IDs it returns 0, which is not one of the
    /// node IDs in m_nodeDatas.
    /// </summary>
    static public int RandEmptyBoxID()
    {
        int tempRand = Random.Range(0, m_emptyMapID.Count - 1);
        if (m_emptyMapID.Count == 0)
        {
            return 0;
        }
        
        return m_emptyMapID[tempRand];
    }
    /// <summary>
    /// Derives depth from height, so objects higher on the map get a larger z: y 157.6 gives z
    /// 15.76. x and y are left unchanged.
    /// </summary>
    static public Vector3 AdjustZ(Vector3 position)
    {
        position.z = position.y / 10;
        return position;
    }

    /// <summary>
    /// Returns null for an unknown ID instead of throwing.
    /// </summary>
    static public NodeDataEx GetNodeByID( int iID)
    {
        NodeDataEx tempNode = null;
        m_cityMap.TryGetValue(iID, out tempNode);
        return tempNode;
    }
}
