/*
 * Drives the player character along five fixed slots above row 0 of the stone grid, where it takes
 * a stone from the column below it or puts one back. Keyboard input is polled each frame through
 * playerMove and playerTake, while the on-screen Left, Right and Catch buttons reach onLeft,
 * onRight and onCatch. Both paths share nowMovePos, the robotTime walk lock and
 * m_catchSton.ColorType, which is transparent while nothing is held. After each take or put, the
 * ConnectChecker on Manager is told to run findAllBlock, and IKaction pins both hands to their
 * targets while a stone is carried.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {
	private Animator m_animation;
	private Transform m_transform;
	public GameObject[,] array;
	public Transform[] movePos;
	public ConnectChecker M_connectChecker;
	public CatchSton m_catchSton;
	public enum GameTime
	{
		go,
		gameOver
	}
	
	public enum RobotTime
	{
		go,
		idle
	}
	
	/// <summary>
	/// Slot index into movePos, which every move keeps within 0 to 4, so movePos needs at least
	/// five entries; the grid column used is 4 minus this value, so slot 1 works on column 3.
	/// </summary>
	public int nowMovePos=1;
	/// <summary>
	/// Set after a stone is taken and cleared when it is put down; OnAnimatorIK reads it to hold
	/// both hands on m_LeftHandIK and m_RightHandIK.
	/// </summary>
	bool IKaction = false;
	public GameObject m_LeftHandIK;
	public GameObject m_RightHandIK;
	public GameObject left;
	public GameObject right;
	public GameObject CatchAndDown;
	public GameTime gameTime = GameTime.go;
	/// <summary>
	/// Acts as a walk lock: onLeft and onRight do nothing unless it is idle, and playerTake refuses
	/// a keyboard take while it is go.
	/// </summary>
	public RobotTime robotTime = RobotTime.idle;
	/// <summary>
	/// Objects are looked up by name, so Manager, CatchSton, Left, Right and Catch must exist in
	/// the scene before this runs.
	/// </summary>
	void Start () {
		M_connectChecker = GameObject.Find("Manager").GetComponent<ConnectChecker>();
		m_catchSton = GameObject.Find("CatchSton").GetComponent<CatchSton>();

		m_transform = gameObject.GetComponent<Transform>();
		m_animation = gameObject.GetComponent<Animator>();
		left = GameObject.Find("Left");
		right = GameObject.Find("Right");
		CatchAndDown = GameObject.Find("Catch");

		UIEventListener.Get(left).onClick = onLeftBTNClick;
		UIEventListener.Get(right).onClick = onRightBTNClick;
		UIEventListener.Get(CatchAndDown).onClick = onCatchBTNClick;

		StartCoroutine("isPlayerStand");
	}
	
	// Update is called once per frame
	void Update () {
		// The grid is fetched lazily and retried each frame until CreatStone on Manager has a
		// stonArray; every take and put indexes row 0 of it.
		if(array==null)
		{		
			array=GameObject.Find("Manager").GetComponent<CreatStone>().stonArray;
		}
		// Only the keyboard paths stop after setGameTime; the button handlers don't check
		// gameTime.
		if(gameTime==GameTime.go)
		{
			StartCoroutine("playerMove");
			StartCoroutine("playerTake");
		}
	}
	/// <summary>
	/// Set by arrow-key moves so that isPlayerStand restarts its idle count.
	/// </summary>
	bool isTakeBTN = false;
	/// <summary>
	/// Ticks every 0.5 s and turns the character to face 180 degrees once standCount exceeds 1.
	/// Example: counts reach 1 at 0 s and 2 at 0.5 s, and the turn fires at 1.0 s, after which the
	/// count restarts at 1, so the turn repeats every 1 s unless an arrow key resets it.
	/// </summary>
	IEnumerator isPlayerStand()
	{
		int standCount = 0;
		while(true)
		{
			if(isTakeBTN)
			{
				standCount = 0;
				isTakeBTN = false;
			}
			if(standCount>1)
			{				
				Vector3 a = new Vector3(0,180,0);	
				// The rotation is snapped first, so the rot coroutine started next lerps toward
				// the angle already reached.
				m_transform.rotation = Quaternion.Euler(a);
				StartCoroutine("rot",a);
				standCount = 0;
			}
			standCount++;
			yield return new WaitForSeconds(0.5f);
		}
	}
	public void setGameTime()
	{
		gameTime = GameTime.gameOver;
	}
	public void onLeftBTNClick(GameObject go)
	{		
		StartCoroutine("onLeft");
	}
	/// <summary>
	/// Walks one slot toward a higher nowMovePos; at slot 4 the character only turns to 90 degrees
	/// and stays put. The walk flag and the lock clear after 0.8 s while iTween keeps moving for
	/// 1.6 s, and the character then faces 180 degrees.
	/// </summary>
	IEnumerator onLeft()
	{
		if(robotTime==RobotTime.idle)
		{
			robotTime = RobotTime.go;
			bool ismove = false;
			Vector3 a = new Vector3(0,90,0);
			if(nowMovePos<4)
			{
				nowMovePos++;
				ismove=true;
			}
			
			m_transform.rotation = Quaternion.Euler(a);
			if(ismove)
			{
				// Reparenting to the slot transform supplies the move target; the 0.45 offset
				// places the character that far below it.
				m_transform.parent = movePos[nowMovePos];
				m_animation.SetBool("IdleToWalk",true);
				iTween.MoveTo(gameObject,m_transform.parent.position-new Vector3(0,0.45f,0),1.6f);
				yield return new WaitForSeconds(0.8f);
				m_animation.SetBool("IdleToWalk",false);			
				m_transform.rotation = Quaternion.Euler(new Vector3(0,180,0));
			}
			robotTime = RobotTime.idle;
		}
	}
	public void onRightBTNClick(GameObject go)
	{	
		StartCoroutine("onRight");
	}
	/// <summary>
	/// Same as onLeft but decreases nowMovePos, turns to -90 degrees and stops at slot 0.
	/// </summary>
	public IEnumerator onRight()
	{
		if(robotTime==RobotTime.idle)
		{
			robotTime = RobotTime.go;
			bool ismove = false;
			Vector3 a = new Vector3(0,-90,0);
			if(nowMovePos>0)
			{
				nowMovePos--;
				ismove=true;
			}
			
			m_transform.rotation = Quaternion.Euler(a);
			if(ismove)
			{
				m_transform.parent = movePos[nowMovePos];
				m_animation.SetBool("IdleToWalk",true);
				iTween.MoveTo(gameObject,m_transform.parent.position-new Vector3(0,0.45f,0),1.6f);
				yield return new WaitForSeconds(0.8f);
				m_animation.SetBool("IdleToWalk",false);			
				m_transform.rotation = Quaternion.Euler(new Vector3(0,180,0));
			}
			robotTime = RobotTime.idle;
		}
	}
	public void onCatchBTNClick(GameObject go)
	{		
		StartCoroutine("onCatch");
	}
	/// <summary>
	/// Toggles between taking and putting. With empty hands and an idle ConnectChecker it takes
	/// from the current column and relabels the button Down; while holding a stone it puts it back
	/// and relabels the button Catch. With empty hands and a busy checker it does nothing.
	/// </summary>
	IEnumerator onCatch()
	{
		if(m_catchSton.ColorType==CreatStone.COLORTYPE.transparent&&M_connectChecker.now==ConnectChecker.mainState.idle)
		{
			CatchAndDown.GetComponent<UILabel>().text = "Down";
			// Unlike playerTake, the stone is taken before the 0.5 s Yay animation, and robotTime
			// is not checked.
			m_catchSton.ColorType = takeSton();
			M_connectChecker.StartCoroutine("findAllBlock");
			int sonIndex = 0;
			switch(nowMovePos)
			{
			case 4:
				sonIndex = 0;
				break;
			case 3:
				sonIndex = 1;
				break;
			case 2:
				sonIndex = 2;
				break;
			case 1:
				sonIndex = 3;
				break;
			case 0:
				sonIndex = 4;
				break;
			}		
			m_animation.SetBool("IdleToYay",true);
			yield return new WaitForSeconds(0.5f);
			// The name of the row-0 object in this column selects what InitializationUp acts on;
			// for example, nowMovePos 0 gives sonIndex 4.
			InitializationAll._instance.InitializationUp(array[0,sonIndex].name);
			IKaction = true;
			m_animation.SetBool("IdleToYay",false);
		}
		else if(m_catchSton.ColorType!=CreatStone.COLORTYPE.transparent)
		{
			CatchAndDown.GetComponent<UILabel>().text = "Catch";
			GameUI._instance.setSpiritValue();
			putSton(m_catchSton.ColorType);
			M_connectChecker.StartCoroutine("findAllBlock");
			int sonIndex = 0;
			switch(nowMovePos)
			{
			case 4:
				sonIndex = 0;
				break;
			case 3:
				sonIndex = 1;
				break;
			case 2:
				sonIndex = 2;
				break;
			case 1:
				sonIndex = 3;
				break;
			case 0:
				sonIndex = 4;
				break;
			}		
			// Hands are released before InitializationDown with no delay, unlike the 0.2 s wait in
			// playerTake.
			IKaction = false;
			InitializationAll._instance.InitializationDown(array[0,sonIndex].name);
		}
	}
	IEnumerator playerMove()
	{
		// This runs every frame; robotTime is set to go only while a key move runs.
		bool ismove = false;
		// Only a press in this frame counts; at an end slot the key still turns the character
		// through rot, but ismove stays false, so it does not walk.
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			isTakeBTN = true;
			Vector3 a = new Vector3(0,-90,0);
			if(nowMovePos>0)
			{
				nowMovePos--;
				ismove=true;
			}
			
			StartCoroutine("rot",a);
		}
		else if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			isTakeBTN = true;
			Vector3 a = new Vector3(0,90,0);
			if(nowMovePos<4)
			{
				nowMovePos++;
				ismove=true;
			}

			StartCoroutine("rot",a);
		}
		if(ismove)
		{
			robotTime = RobotTime.go;
			m_transform.parent = movePos[nowMovePos];
			m_animation.SetBool("IdleToWalk",true);
			// Keyboard walks use 1.4 s for iTween and a 0.6 s lock, both shorter than the button
			// walks.
			iTween.MoveTo(gameObject,m_transform.parent.position-new Vector3(0,0.45f,0),1.4f);
			yield return new WaitForSeconds(0.6f);
			m_animation.SetBool("IdleToWalk",false);
			robotTime = RobotTime.idle;
		}
	}
	/// <summary>
	/// Eases toward the Euler angles in a at 20 times the frame time per step until about 0.7 s of
	/// frame time has accumulated.
	/// </summary>
	IEnumerator rot(Vector3 a)
	{
		float in_time = 0;
		while(in_time<0.7f)
		{		
			m_transform.rotation = Quaternion.Lerp(m_transform.rotation,Quaternion.Euler(a), Time.deltaTime*20f);
			in_time+=Time.deltaTime;
			yield return(new WaitForSeconds(0.01f));
		}	
	}
	IEnumerator playerTake()
	{				
		// A take needs empty hands, an idle checker and no walk in progress; the Yay animation
		// plays for 0.5 s before the stone is taken.
		if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			if(m_catchSton.ColorType==CreatStone.COLORTYPE.transparent&&M_connectChecker.now==ConnectChecker.mainState.idle&&robotTime==RobotTime.idle)
			{
				m_animation.SetBool("IdleToYay",true);
				yield return new WaitForSeconds(0.5f);
				m_animation.SetBool("IdleToYay",false);
				m_catchSton.ColorType = takeSton();	
				M_connectChecker.StartCoroutine("findAllBlock");
				int sonIndex = 0;
				switch(nowMovePos)
				{
				case 4:
					sonIndex = 0;
					break;
				case 3:
					sonIndex = 1;
					break;
				case 2:
					sonIndex = 2;
					break;
				case 1:
					sonIndex = 3;
					break;
				case 0:
					sonIndex = 4;
					break;
				}		
				InitializationAll._instance.InitializationUp(array[0,sonIndex].name);
				IKaction = true;
			}
		}
		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			if(m_catchSton.ColorType!=CreatStone.COLORTYPE.transparent)
			{
				GameUI._instance.setSpiritValue();
				putSton(m_catchSton.ColorType);
				M_connectChecker.StartCoroutine("findAllBlock");
				int sonIndex = 0;
				switch(nowMovePos)
				{
				case 4:
					sonIndex = 0;
					break;
				case 3:
					sonIndex = 1;
					break;
				case 2:
					sonIndex = 2;
					break;
				case 1:
					sonIndex = 3;
					break;
				case 0:
					sonIndex = 4;
					break;
				}		
				// The wait keeps the hand IK on for 0.2 s after the stone has been put.
				yield return new WaitForSeconds(0.2f);
				IKaction = false;
				InitializationAll._instance.InitializationDown(array[0,sonIndex].name);
			}
		}
	}
	IEnumerator rotToFoward(Vector3 a)
	{
		float in_time = 0;
		while(in_time<1f)
		{		
			m_transform.rotation = Quaternion.Lerp(m_transform.rotation,Quaternion.Euler(a), Time.deltaTime);
			in_time+=Time.deltaTime;
			yield return(new WaitForSeconds(0.01f));
		}	
	}
	/// <summary>
	/// Lets ConnectChecker.moveToUp lift from row 0, column 4 minus nowMovePos, and returns its
	/// color; a slot outside 0 to 4 returns transparent without calling it.
	/// </summary>
	private CreatStone.COLORTYPE takeSton()
	{
		CreatStone.COLORTYPE colorType;
		colorType = CreatStone.COLORTYPE.transparent;
		switch(nowMovePos)
		{
		case 4:
			colorType = M_connectChecker.moveToUp(array[0,0].GetComponent<ItemCollecter>());
			break;
		case 3:			
			colorType = M_connectChecker.moveToUp(array[0,1].GetComponent<ItemCollecter>());
			break;
		case 2:
			colorType = M_connectChecker.moveToUp(array[0,2].GetComponent<ItemCollecter>	());
			break;
		case 1:
			colorType = M_connectChecker.moveToUp(array[0,3].GetComponent<ItemCollecter>());
			break;
		case 0:
			colorType = M_connectChecker.moveToUp(array[0,4].GetComponent<ItemCollecter>());
			break;
		}
		return colorType;
	}
	/// <summary>
	/// Unity calls this in the IK pass; while IKaction is false nothing is set, so the animation
	/// alone drives the hands.
	/// </summary>
	void OnAnimatorIK(int layerIndex)
	{
		if(IKaction)
		{ 
			m_animation.SetIKPositionWeight(AvatarIKGoal.LeftHand,1);			
			m_animation.SetIKRotationWeight(AvatarIKGoal.LeftHand,1);	
			
			m_animation.SetIKPositionWeight(AvatarIKGoal.RightHand,1);
			m_animation.SetIKRotationWeight(AvatarIKGoal.RightHand,1);
			
			m_animation.SetIKPosition(AvatarIKGoal.LeftHand,m_LeftHandIK.GetComponent<Transform>().position);
			m_animation.SetIKRotation(AvatarIKGoal.LeftHand,m_LeftHandIK.GetComponent<Transform>().rotation);
			
			m_animation.SetIKPosition(AvatarIKGoal.RightHand,m_RightHandIK.GetComponent<Transform>().position);
			m_animation.SetIKRotation(AvatarIKGoal.RightHand,m_RightHandIK.GetComponent<Transform>().rotation);
			
		}

	}
	/// <summary>
	/// Passes the held color to ConnectChecker.moveToDown at the current column, then calls
	/// ResetColor on the CatchSton display.
	/// </summary>
	private void putSton(CreatStone.COLORTYPE color)
	{		
		int sonIndex = 0;
		switch(nowMovePos)
		{
		case 4:
			sonIndex = 0;
			break;
		case 3:
			sonIndex = 1;
			break;
		case 2:
			sonIndex = 2;
			break;
		case 1:
			sonIndex = 3;
			break;
		case 0:
			sonIndex = 4;
			break;
		}
		M_connectChecker.moveToDown(array[0,sonIndex].GetComponent<ItemCollecter>(),color);
		m_catchSton.ResetColor();
	}
}
