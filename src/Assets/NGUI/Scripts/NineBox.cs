/*
 * Lays out nine child transforms as a nine-slice box sized to width by height: four corners of
 * boxSize squared, four edges stretched along one axis, and a center filling the rest. Start finds
 * the children by name and lays them out once. Each public setter stores its value and re-runs the
 * layout through hasChanged, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NineBox : MonoBehaviour {
	
	Transform mCentor, mLeft, mRight, mTop, mBottom, mLeftTop, mRightTop, mLeftBottom, mRightBottom;
	
	[SerializeField]
	private int mWight, mHeight, mBoxSize;
	
	// Use this for initialization
	void Start () {
		// Children are found by exact name, and Init runs right after, so all nine must exist
		// first.
		mCentor = this.gameObject.transform.FindChild("Centor");
		mLeft = this.gameObject.transform.FindChild("Left");
		mRight = this.gameObject.transform.FindChild("Right");
		mTop = this.gameObject.transform.FindChild("Top");
		mBottom = this.gameObject.transform.FindChild("Bottom");
		mLeftTop = this.gameObject.transform.FindChild("LeftTop");
		mRightTop = this.gameObject.transform.FindChild("RightTop");
		mLeftBottom = this.gameObject.transform.FindChild("LeftBottom");
		mRightBottom = this.gameObject.transform.FindChild("RightBottom");
		Init();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Assigning any value, true or false, re-runs the layout.
	/// </summary>
	bool hasChanged {
		set {
			Init();
		}
	}
	
	void Init(){
		// Example: width 100, boxSize 10 gives dw 45, so a side piece centered at 45 spans 40 to
		// 50, and realWight 80 gives a center spanning -40 to 40. Integer division truncates odd
		// differences.
		int dw = (mWight-mBoxSize)/2, dh = (mHeight-mBoxSize)/2;
		int realWight = mWight - 2*mBoxSize, realHight = mHeight - 2*mBoxSize;
		
		mCentor.localPosition = new Vector3(0f, 0f, 0f);
		mCentor.localScale = new Vector3((float)(realWight), (float)(realHight), 1f);
		mLeft.localPosition = new Vector3(-dw, 0, 0);
		mLeft.localScale = new Vector3((float)mBoxSize, (float)realHight, 1f);
		mRight.localPosition = new Vector3(dw, 0, 0);
		mRight.localScale = new Vector3((float)mBoxSize, (float)realHight, 1f);
		mTop.localPosition = new Vector3(0, dh, 0);
		mTop.localScale = new Vector3((float)realWight, (float)mBoxSize, 1f);
		mBottom.localPosition = new Vector3(0, -dh, 0);
		mBottom.localScale = new Vector3((float)realWight, (float)mBoxSize, 1f);
		mLeftTop.localPosition = new Vector3(-dw, dh, 0);
		mLeftTop.localScale = new Vector3((float)mBoxSize, (float)mBoxSize, 1f);
		mRightTop.localPosition = new Vector3(dw, dh, 0);
		mRightTop.localScale = new Vector3((float)mBoxSize, (float)mBoxSize, 1f);
		mLeftBottom.localPosition = new Vector3(-dw, -dh, 0);
		mLeftBottom.localScale = new Vector3((float)mBoxSize, (float)mBoxSize, 1f);
		mRightBottom.localPosition = new Vector3(dw, -dh, 0);
		mRightBottom.localScale = new Vector3((float)mBoxSize, (float)mBoxSize, 1f);
		
	}
	
	/// <summary>
	/// Each setter triggers a full re-layout.
	/// </summary>
	public int wight {
		set {
			mWight = value;
			hasChanged = true;
		}
	}
	public int height {
		set {
			mHeight = value;
			hasChanged = true;
		}
	}
	public int boxSize {
		set {
			mBoxSize = value;
			hasChanged = true;
		}
	}
	
}
