/*
 * Splits one hit into several smaller floating damage numbers. GetDivideNum picks a piece count
 * from the hit size, and each piece takes a fixed share from DividePercent. Each piece is spawned
 * at a random grid-like offset after a random delay of up to two seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HurtControl : MonoBehaviour
{
    private delegate IEnumerator DelegateFinish();
    
    public UISprite spBlock;
    
    public int hurtTotal;
    /// <summary>
    /// The key is the piece count, and each list holds that many multipliers, one per piece.
    /// </summary>
    private Dictionary<int, List<float>> DividePercent = new Dictionary<int, List<float>>
    {
        {1, new List<float>{1.0f}},
        {2, new List<float>{0.4f, 0.6f}},
        {3, new List<float>{0.2f, 0.4f, 0.5f}},
        {4, new List<float>{0.15f, 0.25f, 0.28f, 0.3f}},
        {5, new List<float>{0.1f, 0.15f, 0.2f, 0.21f, 0.36f}},
        {6, new List<float>{0.1f, 0.12f, 0.18f, 0.2f, 0.28f, 0.125f}},
        {7, new List<float>{0.1f, 0.12f, 0.13f, 0.2f, 0.28f, 0.125f, 0.1f}},
        {8, new List<float>{0.08f, 0.09f, 0.11f, 0.12f, 0.15f, 0.2f, 0.1f, 0.15f}}
    };

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private int GetDivideNum(int hurt)
    {
        int num = 0;
        // Fixed counts apply up to 200,000. Above that, the hit is divided by a random value from
        // 50,000 to 99,999, so 300,000 gives between 3 and 6.
        if (hurt <= 10000)
            num = 1;
        else if (hurt <= 50000)
            num = 2;
        else if (hurt <= 100000)
            num = 3;
        else if (hurt <= 200000)
            num = 4;
        else
            num = hurt / Random.Range(50000, 100000);
        
        // Capped at the largest key, so lookups in DividePercent always find an entry.
        if (num > DividePercent.Count)
            num = DividePercent.Count;

        return num;
    }

    public void RandHurtValue(int hurt)
    {        
        if (hurt <= 0)
            return;
        
        int n = GetDivideNum(hurt);
        for (int i = 0; i < n; i++)
        {
			// Each piece is the hit times its share, truncated. For example, 40,000 split in two
			// gives 16,000 and 24,000.
			int hurtOne = (int)((float)hurt * DividePercent[n][i]);
            int randHurt = UnityEngine.Random.Range(0, 100);
            // The random 0–99 value is used as a 10×10 grid: tens choose the x step and units the
            // y step, each step scaled by 18–22 from -100.
            Vector3 position = new Vector3(-100 + randHurt / 10 * UnityEngine.Random.Range(18, 23), -100 + randHurt % 10 * UnityEngine.Random.Range(18, 23), 0);
            StartCoroutine(WaitForCreate(gameObject, hurtOne, position));
        }        
    }

    IEnumerator WaitForCreate(GameObject go, int hurtValue, Vector3 pos)
    {
        // The random delay spreads the pieces out in time instead of showing them all at once.
        yield return new WaitForSeconds(Random.Range(0.0f, 2.0f));
        HurtAnimation.Create(go, hurtValue, pos);
    }
}
