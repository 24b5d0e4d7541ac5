/*
 * Runs a board of 40 triangular gems, stored as four rows of thirteen slots, plus 20 up-pointing
 * and 20 down-pointing spares. A drag goes Drag, then Slide on each move, then Drop. Drag collects
 * a row or diagonal and lines spares up past both ends, Slide moves them all, and Drop shifts gem
 * references along the line, swaps spares in and pushed-off gems out, then AutoSlide and Update
 * ease the line home. checkJoin finds four-cell groups and starts JoinCoroutin, which calls
 * checkJoin again, so joins chain. All state is static, and Disable and Enable keep a nesting
 * count of running moves and joins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class GemFrame : BELNODORObject
{
	/// <summary>
	/// When ngd holds one of these, NewGem takes each new gem's type and value from it instead of
	/// rolling them. It receives the cell's orientation and the firstFill and joinOrSelect flags
	/// that NewGem was given.
	/// </summary>
	public delegate GemInfo NewGemDelegate(bool up, bool firstFill, bool joinOrSelect);

	/// <summary>
	/// Set by Drag and cleared at the end of Drop; Drop does nothing while it is false.
	/// </summary>
	public static bool sliding;

	/// <summary>
	/// Count of Disable calls not yet matched by Enable. Drop and each join raise it, and checkJoin
	/// hands a board to HelpSystem only when it is at most 1.
	/// </summary>
	private static int disable;

	/// <summary>
	/// quickSlide and DragTime let Slide turn a short flick in the first 250 ms after Drag into a
	/// one-step move.
	/// </summary>
	private static bool quickSlide;

	private static DateTime DragTime;

	/// <summary>
	/// Screen x gap between neighbouring cells in a row. One slide step along any axis is twice
	/// this long.
	/// </summary>
	public static float distanceHorizontalPix;

	public static float distanceVerticalPix;

	/// <summary>
	/// Local-space versions of the two screen gaps, used to anchor the tutorial arrow and hand on
	/// gems.
	/// </summary>
	public static float distanceHorizontal;

	public static float distanceVertical;

	/// <summary>
	/// Spare gem pools, 20 of each orientation. Drag puts indices 0 to 9 beyond the start of the
	/// dragged line and 10 to 19 beyond its end. Drop moves some of them onto the board and fills
	/// the emptied slots with the gems pushed off.
	/// </summary>
	private static Gem[] auxDownGemArray;

	private static Gem[] auxUpGemArray;

	/// <summary>
	/// The board as gemArray[row][column]. Only the 40 slots filled in InicilalizeGemArray hold
	/// gems and the rest stay null. A cell points up when row plus column is odd.
	/// </summary>
	private static Gem[][] gemArray;

	/// <summary>
	/// Scratch copy of the dragged line used by Drop; whatever is left in it after the shift is the
	/// set of gems pushed off the line.
	/// </summary>
	private static Gem[] temporarilyGems;

	/// <summary>
	/// Cells of the dragged line in line order, as GemPosition(row, column). The first length
	/// entries are real and the rest are (0, 0), a slot that never holds a gem, so the code treats
	/// (0, 0) as empty. It is cleared only when the settle animation ends.
	/// </summary>
	public static GemPosition[] slideArray;

	/// <summary>
	/// Home screen position of each cell, indexed [row][column] and filled by SetSize.
	/// </summary>
	public static Vector3[][] positionArray;

	/// <summary>
	/// Screen size of the corner gem, read in InicilalizeGemArray; getHidden fades gems over one
	/// width above or below the board.
	/// </summary>
	public static float normalGemWidth;

	public static float normalGemHeight;

	private static GameObject joinUpEffect;

	private static GameObject joinDownEffect;

	private static GameObject blackGemEffect;

	/// <summary>
	/// Gem that the running join particle effect follows, shared by every StartJoinEffect call.
	/// </summary>
	private static Gem effectGem;

	/// <summary>
	/// Disable and Enable switch its BoxCollider2D, and its MonoBehaviour runs the static
	/// coroutines, because static methods cannot call StartCoroutine themselves.
	/// </summary>
	private static GameObject dialogShadow;

	private static GameObject TutorialArrow;

	private static SpriteRenderer TutorialArrowFor;

	private static SpriteRenderer TutorialArrowMiddle;

	private static SpriteRenderer TutorialArrowEnd;

	private static GameObject TutorialHand;

	private static SpriteRenderer TutorialHandSprite;

	/// <summary>
	/// Signed step count chosen by Slide and applied by Drop. A positive value moves gems toward
	/// higher slideArray indices.
	/// </summary>
	private static int distance;

	/// <summary>
	/// Number of real entries at the front of slideArray.
	/// </summary>
	private static int length;

	private static SpriteRenderer gemFrameShadow;

	/// <summary>
	/// Pending shadow value and a flag, applied by Update on the next frame.
	/// </summary>
	private static float gemFrameShadowA;

	private static bool gemFrameShadowChanged;

	/// <summary>
	/// Limits that Drag derives from locked gems in the line: maxSlide caps negative moves,
	/// minSlide caps positive ones, and -1 means no limit on that side.
	/// </summary>
	private static int maxSlide;

	private static int minSlide;

	/// <summary>
	/// State of the settle animation started by AutoSlide and run by Update: its axis, start time,
	/// duration and the offset still to cover.
	/// </summary>
	private static bool autoSlide;

	private static int autoSlideAxis;

	private static DateTime autoSlideStart;

	private static float autoSlideTime;

	private static float autoSlideDistanceX;

	private static float autoSlideDistanceY;

	public static NewGemDelegate ngd;

	/// <summary>
	/// When set, JoinCoroutin shows a glowing triangle and waits before each join.
	/// </summary>
	public static bool tutorialJoin;

	/// <summary>
	/// Blocks every slide while no tutorial arrow is active.
	/// </summary>
	public static bool tutorialLock;

	/// <summary>
	/// True while a tutorial arrow is active; Slide then clamps drags toward its target.
	/// </summary>
	public static bool tutorialSlideEnable;

	/// <summary>
	/// True while the tutorial hand shows a click, which keeps the hand sprite on.
	/// </summary>
	public static bool tutorialClickEnable;

	/// <summary>
	/// Local positions of the arrow's tip (To) and tail (From). While a tutorial arrow is active
	/// the tail follows moovableGem every frame.
	/// </summary>
	private static float arrowToX;

	private static float arrowToY;

	private static float arrowFromX;

	private static float arrowFromY;

	/// <summary>
	/// Tutorial or help move as GemPosition(column, row), the reverse of slideArray. Drop advances
	/// arrowMoveFrom after each tutorial move, so Slide measures from the gem's current cell.
	/// </summary>
	private static GemPosition arrowMoveFrom;

	private static GemPosition arrowMoveTo;

	/// <summary>
	/// 1 for a move within a row, 3 when column and row change in the same direction, 2 when they
	/// change in opposite directions.
	/// </summary>
	private static int arrowMoveAxis;

	public static Gem clickableGem;

	public static Gem moovableGem;

	/// <summary>
	/// Game times when the arrow appeared, when it was dismissed and when the hand appeared;
	/// updateArrow fades by them.
	/// </summary>
	private static TimeSpan startShowingArrow;

	private static TimeSpan endShowingArrow;

	private static TimeSpan startTutorialHand;

	/// <summary>
	/// True while a help arrow from setHelpArrow is showing. Any slide, new gem or checkJoin clears
	/// it.
	/// </summary>
	private static bool helpSlideEnable;

	/// <summary>
	/// Set by Drag to whether moovableGem lies in the dragged line. A tutorial slide along any
	/// other line is held at zero.
	/// </summary>
	private static bool tutorialMoveGoodAxis = true;

	/// <summary>
	/// Static fields keep their values between instances, so each start resets them. It also builds
	/// gemArray, which SetSize needs before it can compute positions.
	/// </summary>
	private void Start()
	{
		// A null delegate makes NewGem roll gems from Evolution probabilities.
		ngd = null;
		InicilalizeGemArray();
		gemFrameShadow = GameObject.Find("RuneFrameShadow").GetComponent<SpriteRenderer>();
		sliding = false;
		disable = 0;
		gemFrameShadowA = 0f;
		gemFrameShadowChanged = false;
		tutorialSlideEnable = false;
		// A negative time keeps updateArrow's 0.5 s fade-out window closed at the start, as long
		// as game time is not negative.
		endShowingArrow = new TimeSpan(-1, -1, -1);
	}

	/// <summary>
	/// Each call raises the count and turns the DialogShadow collider on. Only the Enable that
	/// brings the count back to 0 turns it off, so calls nest and must be paired.
	/// </summary>
	public static void Disable()
	{
		disable++;
		((Collider2D)dialogShadow.gameObject.GetComponent("BoxCollider2D")).enabled = true;
	}

	public static void Enable()
	{
		disable--;
		if (disable == 0 && ((Collider2D)dialogShadow.gameObject.GetComponent("BoxCollider2D")).enabled)
		{
			((Collider2D)dialogShadow.gameObject.GetComponent("BoxCollider2D")).enabled = false;
		}
	}

	/// <summary>
	/// Scales the frame from the Gameplace screen space, finds the effect and tutorial objects, and
	/// derives cell positions and spacing from where the gems now sit. It reads gemArray, so
	/// InicilalizeGemArray must have run first.
	/// </summary>
	public void SetSize()
	{
		base.Start();
		joinUpEffect = GameObject.Find("JoinUpEffect");
		joinDownEffect = GameObject.Find("JoinDownEffect");
		blackGemEffect = GameObject.Find("BlackGemEffect");
		dialogShadow = GameObject.Find("DialogShadow");
		TutorialArrow = GameObject.Find("TutorialArrow");
		TutorialArrowFor = GameObject.Find("TutorialArrowFor").GetComponent<SpriteRenderer>();
		TutorialArrowMiddle = GameObject.Find("TutorialArrowMiddle").GetComponent<SpriteRenderer>();
		TutorialArrowEnd = GameObject.Find("TutorialArrowBack").GetComponent<SpriteRenderer>();
		TutorialHand = GameObject.Find("TutorialHand");
		TutorialHandSprite = GameObject.Find("TutorialHandSprite").GetComponent<SpriteRenderer>();
		joinUpEffect.GetComponent<ParticleSystem>().Stop();
		joinDownEffect.GetComponent<ParticleSystem>().Stop();
		blackGemEffect.GetComponent<ParticleSystem>().Stop();
		GamePlace gamePlace = GameObject.Find("Gameplace").GetComponent<GamePlace>();
		Rect gamePlaceSpace = gamePlace.getScreenSpace();
		Rect frameSpace = getScreenSpace();
		// Height becomes the screen height left beside the game place plus 2, and width is scaled
		// by the same factor, keeping the frame's width-to-height ratio.
		setScreenSpace(BELNODORObject.screenWidth / 2f, gamePlaceSpace.height - 2f, frameSpace.width * (BELNODORObject.screenHeight - gamePlaceSpace.height + 2f) / frameSpace.height, BELNODORObject.screenHeight - gamePlaceSpace.height + 2f);
		slideArray = new GemPosition[13];
		temporarilyGems = new Gem[13];
		positionArray = new Vector3[4][];
		for (int i = 0; i < positionArray.Length; i++)
		{
			positionArray[i] = new Vector3[13];
		}
		for (int j = 0; j < 4; j++)
		{
			for (int k = 0; k < 13; k++)
			{
				if (gemArray[j][k] != null)
				{
					positionArray[j][k].x = gemArray[j][k].getScreenSpace().x;
					// Every cell in a row takes its y from column 3, which every row has, so a row
					// shares one y.
					positionArray[j][k].y = gemArray[j][3].getScreenSpace().y;
				}
			}
		}
		// Columns 4 and 2 of row 1 are two cells apart, so half their x gap is the gap between
		// neighbours.
		distanceHorizontalPix = (positionArray[1][4].x - positionArray[1][2].x) / 2f;
		// Row spacing is √3 times the gap (sqrt(0.75) * 2 = √3), as for equilateral triangles. A
		// diagonal step of (gap, √3·gap) then has length 2·gap, the same as a horizontal step, so
		// Slide counts steps alike on every axis. For example, a 30 px gap gives rows 51.96 px
		// apart and diagonal steps of 60 px.
		distanceVerticalPix = 0f - distanceHorizontalPix * Mathf.Sqrt(0.75f) * 2f;
		distanceHorizontal = gemArray[1][4].transform.localPosition.x - gemArray[1][2].transform.localPosition.x;
		distanceVertical = 0f - distanceHorizontal * Mathf.Sqrt(0.75f) * 2f;
	}

	/// <summary>
	/// Clears drag, tutorial and help state, hides every spare and board gem by setting alpha 0,
	/// and puts board gems back at their home positions. It reads all 20 slots of each spare pool,
	/// so both pools must be full.
	/// </summary>
	public void Restart()
	{
		sliding = false;
		disable = 0;
		tutorialJoin = false;
		tutorialLock = false;
		tutorialSlideEnable = false;
		tutorialClickEnable = false;
		helpSlideEnable = false;
		ngd = null;
		TutorialHand.GetComponent<Animator>().SetBool("clicking", false);
		for (int i = 0; i < 20; i++)
		{
			auxUpGemArray[i].GetComponentsInChildren<SpriteRenderer>()[0].color = new Color(255f, 255f, 255f, 0f);
			auxDownGemArray[i].GetComponentsInChildren<SpriteRenderer>()[0].color = new Color(255f, 255f, 255f, 0f);
		}
		for (int j = 0; j < 4; j++)
		{
			for (int k = 0; k < 13; k++)
			{
				if (gemArray[j][k] != null)
				{
					gemArray[j][k].GetComponentsInChildren<SpriteRenderer>()[0].color = new Color(255f, 255f, 255f, 0f);
					float width = gemArray[j][k].getScreenSpace().width;
					float height = gemArray[j][k].getScreenSpace().height;
					gemArray[j][k].setScreenSpace(positionArray[j][k].x, positionArray[j][k].y, width, height);
				}
			}
		}
	}

	/// <summary>
	/// With a null matrix each cell gets a random gem; otherwise type and value come from
	/// gemMatrix[row, column]. Gems start hidden at their home positions, and ShowGemsFirst brings
	/// them in.
	/// </summary>
	public void FillGemFrame(GemInfo[,] gemMatrix)
	{
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 13; j++)
			{
				if (gemArray[i][j] != null)
				{
					if (gemMatrix == null)
					{
						// An odd i + j marks an up-pointing cell, the same rule the rest of the
						// class uses.
						NewGem(gemArray[i][j], (i + j) % 2 == 1, firstFill: true, joinOrSelect: false);
					}
					else
					{
						gemArray[i][j].setParams(gemMatrix[i, j].type, gemMatrix[i, j].value, (i + j) % 2 == 1);
					}
					gemArray[i][j].GetComponentsInChildren<SpriteRenderer>()[0].color = new Color(255f, 255f, 255f, 0f);
					gemArray[i][j].virtualPos = new Vector2(positionArray[i][j].x, positionArray[i][j].y);
					gemArray[i][j].transform.localPosition = new Vector3(gemArray[i][j].transform.localPosition.x, gemArray[i][j].transform.localPosition.y, 0f);
				}
			}
		}
		StartCoroutine(ShowGemsFirst());
	}

	/// <summary>
	/// Takes x as the column and y as the row, the reverse of gemArray's index order.
	/// </summary>
	public static void SetGem(int x, int y, GemInfo gi)
	{
		gemArray[y][x].setParams(gi.type, gi.value, (x + y) % 2 == 1);
		gemArray[y][x].GetComponentsInChildren<Animation>()[0].Play("gemWaveRight");
	}

	/// <summary>
	/// Plays the entry animation cell by cell 15 ms apart, about 0.6 s for 40 gems, then waits 0.3
	/// s and runs the first join check before signalling the tutorial and the training start.
	/// </summary>
	public IEnumerator ShowGemsFirst()
	{
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 13; j++)
			{
				if (gemArray[i][j] != null)
				{
					gemArray[i][j].GetComponentsInChildren<Animation>()[0].Play("gemin");
					yield return new WaitForSeconds(0.015f);
				}
			}
		}
		yield return new WaitForSeconds(0.3f);
		checkJoin(first: true);
		Stage.Tutorial(TutorialEvent.GEMS_LOADED, null);
		if (GamePlace.Mode == GameMode.TRAINING)
		{
			GamePlace.StartGame();
		}
	}

	/// <summary>
	/// Returns how visible a gem at a virtual position is: 1 inside the board, falling linearly
	/// outside it. Above or below the rows it falls over one gem width, so 10 px past row 0 with a
	/// 40 px width gives 0.75. Only a gem still above 0.98 gets the side test. The result is capped
	/// at 1 but has no lower bound.
	/// </summary>
	public static float getHidden(float virtualX, float virtualY, bool orientationUp)
	{
		float visibility = 1f;
		if (virtualY < positionArray[0][3].y)
		{
			visibility = 1f - (positionArray[0][3].y - virtualY) / normalGemWidth;
		}
		else if (virtualY > positionArray[3][0].y)
		{
			visibility = 1f - (virtualY - positionArray[3][0].y) / normalGemWidth;
		}
		if (visibility > 0.98)
		{
			float leftTopX;
			float leftTopY;
			float leftBottomX;
			float leftBottomY;
			float rightTopX;
			float rightTopY;
			float rightBottomX;
			float rightBottomY;
			// Up and down cells use different edge lines. Each side's line runs from a point
			// derived from a row 0 cell to one derived from a row 3 cell.
			if (orientationUp)
			{
				leftTopX = positionArray[0][3].x + distanceHorizontalPix;
				leftTopY = positionArray[0][3].y + distanceVerticalPix;
				leftBottomX = positionArray[3][0].x;
				leftBottomY = positionArray[3][0].y;
				rightTopX = positionArray[0][9].x - distanceHorizontalPix;
				rightTopY = positionArray[0][9].y + distanceVerticalPix;
				rightBottomX = positionArray[3][12].x;
				rightBottomY = positionArray[3][12].y;
			}
			else
			{
				leftTopX = positionArray[0][4].x + 3f * distanceHorizontalPix;
				leftTopY = positionArray[0][4].y + 3f * distanceVerticalPix;
				leftBottomX = positionArray[3][1].x - 2f * distanceHorizontalPix;
				leftBottomY = positionArray[3][1].y - 2f * distanceVerticalPix;
				rightTopX = positionArray[0][8].x - distanceHorizontalPix;
				rightTopY = positionArray[0][8].y + distanceVerticalPix;
				rightBottomX = positionArray[3][11].x + 2f * distanceHorizontalPix;
				rightBottomY = positionArray[3][11].y - 2f * distanceVerticalPix;
			}
			// Comparing the edge's dx/dy with the gem's dx/dy from the top point tells which side
			// the gem has crossed. The fade then uses the horizontal gap between the edge line at
			// the gem's y and the gem, over two cell gaps.
			if ((leftTopX - leftBottomX) / (leftTopY - leftBottomY) > (leftTopX - virtualX) / (leftTopY - virtualY))
			{
				visibility = 1f - (leftTopX - virtualX - (leftTopX - leftBottomX) * (leftTopY - virtualY) / (leftTopY - leftBottomY)) / (distanceHorizontalPix * 2f);
			}
			else if ((rightTopX - rightBottomX) / (rightTopY - rightBottomY) < (rightTopX - virtualX) / (rightTopY - virtualY))
			{
				visibility = 1f - (virtualX - rightTopX - (rightBottomX - rightTopX) * (virtualY - rightTopY) / (rightBottomY - rightTopY)) / (distanceHorizontalPix * 2f);
			}
		}
		if (visibility > 1f)
		{
			return 1f;
		}
		return visibility;
	}

	/// <summary>
	/// Starts a drag of the line through g along g.dragAxis: 1 is the row, and 2 and 3 are the
	/// diagonals. It fills slideArray, restarts the flick timer, lines up spares beyond both ends
	/// with fresh random types, and derives how far locked gems let the line move each way.
	/// </summary>
	public static void Drag(Gem g)
	{
		quickSlide = true;
		DragTime = DateTime.Now;
		sliding = true;
		int dragAxis = g.dragAxis;
		int gemColumn = 0;
		int gemRow = 0;
		// The break leaves only the inner loop. The last match still wins, and gemColumn/gemRow stay 0 if
		// g is not on the board.
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 13; j++)
			{
				if (g.Equals(gemArray[i][j]))
				{
					gemColumn = j;
					gemRow = i;
					break;
				}
			}
		}
		int count = 0;
		switch (dragAxis)
		{
		// Axis 1 takes the whole row from left to right: 7, 9, 11 or 13 cells for rows 0 to 3.
		case 1:
			for (int l = 0; l < 13; l++)
			{
				if (gemArray[gemRow][l] != null)
				{
					slideArray[count] = new GemPosition(gemRow, l);
					count++;
				}
			}
			break;
		case 2:
		{
			// The line holds cells whose row plus column equals this even sum or one less, two per
			// row, stepping one column left per cell. The test column - row < 10 drops cells past
			// a row's right end. For row 1, column 6, the sum 7 becomes 8, giving (0,8), (0,7),
			// (1,7), (1,6), (2,6), (2,5), (3,5) and (3,4).
			int column = gemColumn + gemRow;
			column += column % 2;
			for (int row = 0; row <= 3; row++)
			{
				if (column - row < 10)
				{
					slideArray[count] = new GemPosition(row, column);
					count++;
				}
				column--;
				if (column - row < 10)
				{
					slideArray[count] = new GemPosition(row, column);
					count++;
				}
			}
			break;
		}
		case 3:
		{
			// Axis 3 keeps column minus row at this even value or one more, stepping one column
			// right per cell, and column + row > 2 drops cells past a row's left end. Subtracting
			// the absolute remainder rounds odd values down, so -3 becomes -4 and 5 becomes 4.
			int column = gemColumn - gemRow;
			column -= Mathf.Abs(column % 2);
			for (int row = 0; row <= 3; row++)
			{
				if (column + row > 2)
				{
					slideArray[count] = new GemPosition(row, column);
					count++;
				}
				column++;
				if (column + row > 2)
				{
					slideArray[count] = new GemPosition(row, column);
					count++;
				}
			}
			break;
		}
		}
		// Unused slots become (0, 0) so that later loops can skip them.
		length = count;
		for (; count < 13; count++)
		{
			slideArray[count] = new GemPosition(0, 0);
		}
		// Gems still in an animation are reset to full scale before moving. Child index 1 skips
		// the gem's own transform, which GetComponentsInChildren returns first.
		for (int i = 0; i < 13; i++)
		{
			if (slideArray[i].x + slideArray[i].y != 0 && gemArray[slideArray[i].x][slideArray[i].y].GetComponentsInChildren<Animation>()[0].isPlaying)
			{
				gemArray[slideArray[i].x][slideArray[i].y].GetComponentsInChildren<Transform>()[1].localScale = new Vector3(1f, 1f, 1f);
			}
		}
		float endUpX = 0f;
		float endUpY = 0f;
		float endDownX = 0f;
		float endDownY = 0f;
		float startUpX = 0f;
		float startUpY = 0f;
		float startDownX = 0f;
		float startDownY = 0f;
		float stepX = 0f;
		float stepY = 0f;
		// stepX/stepY give the screen step for one column along the axis. endUpX-endDownY anchor the
		// spares past the end of the line, and startUpX-startDownY anchor them past its start.
		switch (dragAxis)
		{
		case 1:
			// The row's spares run left of its first cell (column 3 - row) and right of its last
			// (column 9 + row). Up and down spares start from cells one apart, so the spares
			// alternate orientation along the row.
			stepX = (0f - distanceHorizontalPix) * 2f;
			stepY = 0f;
			endUpX = positionArray[gemRow][9 + gemRow].x;
			endUpY = positionArray[gemRow][9 + gemRow].y;
			endDownX = positionArray[gemRow][8 + gemRow].x;
			endDownY = positionArray[gemRow][8 + gemRow].y;
			startUpX = positionArray[gemRow][3 - gemRow].x;
			startUpY = positionArray[gemRow][3 - gemRow].y;
			startDownX = positionArray[gemRow][4 - gemRow].x;
			startDownY = positionArray[gemRow][4 - gemRow].y;
			break;
		case 2:
		{
			stepX = distanceHorizontalPix;
			stepY = distanceVerticalPix;
			// diagonal is the diagonal's number. Diagonal 7, like diagonal 1 on axis 3, touches only the
			// corner cell, so both ends are built from that cell.
			int diagonal = (gemColumn + gemRow - 1) / 2;
			if (diagonal == 7)
			{
				endUpX = positionArray[3][12].x;
				endUpY = positionArray[3][12].y;
				endDownX = positionArray[3][12].x + distanceHorizontalPix * 2f / 2f;
				endDownY = positionArray[3][12].y;
				startUpX = positionArray[3][12].x;
				startUpY = positionArray[3][12].y;
				startDownX = positionArray[3][12].x;
				startDownY = positionArray[3][12].y - distanceVerticalPix;
				break;
			}
			// Otherwise the end spares hang past row 3 from the cells at column 2·(diagonal - 1)
			// and one to the right. The start spares hang above row 0 for diagonals up to 3; for
			// the others they hang past a row's right end, where the line leaves through the side.
			endUpX = positionArray[3][(diagonal - 1) * 2].x;
			endUpY = positionArray[3][(diagonal - 1) * 2].y;
			endDownX = positionArray[3][(diagonal - 1) * 2 + 1].x;
			endDownY = positionArray[3][(diagonal - 1) * 2 + 1].y;
			if (diagonal <= 3)
			{
				startUpX = positionArray[0][diagonal * 2 + 1].x;
				startUpY = positionArray[0][diagonal * 2 + 1].y;
				startDownX = positionArray[0][diagonal * 2 + 2].x;
				startDownY = positionArray[0][diagonal * 2 + 2].y;
			}
			else
			{
				startUpX = positionArray[diagonal - 4][diagonal + 5].x;
				startUpY = positionArray[diagonal - 4][diagonal + 5].y;
				startDownX = positionArray[diagonal - 3][diagonal + 5].x;
				startDownY = positionArray[diagonal - 3][diagonal + 5].y;
			}
			break;
		}
		case 3:
		{
			stepX = 0f - distanceHorizontalPix;
			stepY = distanceVerticalPix;
			int diagonal = (gemColumn - gemRow + 6) / 2;
			if (diagonal == 1)
			{
				endUpX = positionArray[3][0].x;
				endUpY = positionArray[3][0].y;
				endDownX = positionArray[3][0].x - distanceHorizontalPix * 2f / 2f;
				endDownY = positionArray[3][0].y;
				startUpX = positionArray[3][0].x;
				startUpY = positionArray[3][0].y;
				startDownX = positionArray[3][0].x;
				startDownY = positionArray[3][0].y - distanceVerticalPix;
				break;
			}
			// End spares hang past row 3 from column 2·(diagonal - 1) and the cell to its left.
			// Start spares hang above row 0 when diagonal is above 4, and past a row's left end
			// otherwise.
			endUpX = positionArray[3][(diagonal - 1) * 2].x;
			endUpY = positionArray[3][(diagonal - 1) * 2].y;
			endDownX = positionArray[3][(diagonal - 1) * 2 - 1].x;
			endDownY = positionArray[3][(diagonal - 1) * 2 - 1].y;
			if (diagonal > 4)
			{
				startUpX = positionArray[0][diagonal * 2 - 5].x;
				startUpY = positionArray[0][diagonal * 2 - 5].y;
				startDownX = positionArray[0][diagonal * 2 - 6].x;
				startDownY = positionArray[0][diagonal * 2 - 6].y;
			}
			else
			{
				startUpX = positionArray[4 - diagonal][diagonal - 1].x;
				startUpY = positionArray[4 - diagonal][diagonal - 1].y;
				startDownX = positionArray[5 - diagonal][diagonal - 1].x;
				startDownY = positionArray[5 - diagonal][diagonal - 1].y;
			}
			break;
		}
		}
		// Spares 0 to 9 sit one step further out per index beyond the start, so index 0 is
		// nearest. Spares 10 to 19 mirror them beyond the end, with 10 nearest.
		for (int m = 0; m < 10; m++)
		{
			auxUpGemArray[m].GetComponentsInChildren<Transform>()[1].localScale = new Vector3(1f, 1f, 1f);
			auxUpGemArray[m].virtualPos.x = startUpX + (m + 1) * stepX;
			auxUpGemArray[m].virtualPos.y = startUpY + (m + 1) * stepY;
			auxUpGemArray[m].GoToVirtualPos();
			NewGem(auxUpGemArray[m], up: true, firstFill: false, joinOrSelect: false);
			auxDownGemArray[m].GetComponentsInChildren<Transform>()[1].localScale = new Vector3(1f, 1f, 1f);
			auxDownGemArray[m].virtualPos.x = startDownX + (m + 1) * stepX;
			auxDownGemArray[m].virtualPos.y = startDownY + (m + 1) * stepY;
			auxDownGemArray[m].GoToVirtualPos();
			NewGem(auxDownGemArray[m], up: false, firstFill: false, joinOrSelect: false);
		}
		for (int n = 10; n < 20; n++)
		{
			auxUpGemArray[n].GetComponentsInChildren<Transform>()[1].localScale = new Vector3(1f, 1f, 1f);
			auxUpGemArray[n].virtualPos.x = endUpX - (n - 9) * stepX;
			auxUpGemArray[n].virtualPos.y = endUpY - (n - 9) * stepY;
			auxUpGemArray[n].GoToVirtualPos();
			NewGem(auxUpGemArray[n], up: true, firstFill: false, joinOrSelect: false);
			auxDownGemArray[n].GetComponentsInChildren<Transform>()[1].localScale = new Vector3(1f, 1f, 1f);
			auxDownGemArray[n].virtualPos.x = endDownX - (n - 9) * stepX;
			auxDownGemArray[n].virtualPos.y = endDownY - (n - 9) * stepY;
			auxDownGemArray[n].GoToVirtualPos();
			NewGem(auxDownGemArray[n], up: false, firstFill: false, joinOrSelect: false);
		}
		tutorialMoveGoodAxis = false;
		for (int i = 0; i <= 12; i++)
		{
			if (slideArray[i].x != 0 || slideArray[i].y != 0)
			{
				gemArray[slideArray[i].x][slideArray[i].y].SetBegin();
				if (!tutorialMoveGoodAxis && gemArray[slideArray[i].x][slideArray[i].y].Equals(moovableGem))
				{
					tutorialMoveGoodAxis = true;
				}
			}
		}
		for (int i = 0; i < 20; i++)
		{
			auxDownGemArray[i].SetBegin();
			auxUpGemArray[i].SetBegin();
		}
		// A locked gem at index i leaves the line once a move shifts it 2·d slots past an end. So
		// the first locked index bounds negative moves and the last bounds positive ones. For
		// length 9 with one lock at index 3, maxSlide is 1 and minSlide is (9 - 3 - 1) / 2 = 2.
		maxSlide = -1;
		minSlide = -1;
		for (int i = 0; i < length; i++)
		{
			if ((slideArray[i].x != 0 || slideArray[i].y != 0) && GemLock.IsLocked(slideArray[i].x, slideArray[i].y))
			{
				maxSlide = ((maxSlide < 0) ? (i / 2) : maxSlide);
				minSlide = (length - i - 1) / 2;
			}
		}
	}

	/// <summary>
	/// Moves every line gem and all 40 spares by the pointer offset (x, y) and picks distance, the
	/// signed whole-step move that Drop will apply. Tutorial rules and locked gems can shrink the
	/// offset first.
	/// </summary>
	public static void Slide(float x, float y, int axis)
	{
		if (helpSlideEnable)
		{
			endShowingArrow = GamePlace.getTime();
			helpSlideEnable = false;
		}
		bool canSlide = true;
		if (tutorialSlideEnable)
		{
			if (tutorialMoveGoodAxis)
			{
				// Leeway is half a cell gap less one pixel, doubled on axis 1 because one step
				// there moves x by two gaps. With positive leeway the allowed range always
				// contains 0, so the scale division never meets x = 0. For axis 1 with fromX 100,
				// toX 160 and leeway 14, x may run from -28 to 88.
				float leeway = distanceHorizontalPix / 2f - 1f;
				float fromX = positionArray[arrowMoveFrom.y][arrowMoveFrom.x].x;
				float toX = positionArray[arrowMoveTo.y][arrowMoveTo.x].x;
				float minX;
				float maxX;
				if (arrowMoveAxis == axis)
				{
					if (axis == 1)
					{
						minX = ((!(fromX < toX)) ? (toX - fromX - 2f * leeway) : (-2f * leeway));
						maxX = ((!(fromX > toX)) ? (toX - fromX + 2f * leeway) : (2f * leeway));
					}
					else
					{
						minX = ((!(fromX < toX)) ? (toX - fromX - leeway) : (0f - leeway));
						maxX = ((!(fromX > toX)) ? (toX - fromX + leeway) : leeway);
					}
				}
				else if (axis == 1)
				{
					minX = -2f * leeway;
					maxX = 2f * leeway;
				}
				else
				{
					minX = 0f - leeway;
					maxX = leeway;
				}
				// Scaling y by the same factor as x keeps the drag's direction while clamping it.
				float scale = 1f;
				if (x < minX)
				{
					scale = minX / x;
				}
				else if (x > maxX)
				{
					scale = maxX / x;
				}
				x *= scale;
				y *= scale;
			}
			else
			{
				canSlide = false;
			}
		}
		else if (tutorialLock)
		{
			canSlide = false;
		}
		if (!canSlide)
		{
			x = 0f;
			y = 0f;
		}
		// On axis 2 slideArray runs toward lower columns, so a positive x moves gems toward lower
		// indices and the sign flips.
		bool negative = (x < 0f) ^ (axis == 2);
		float slideLength = Mathf.Sqrt(x * x + y * y);
		// One step is two cell gaps on every axis (see SetSize). A 75 px drag with 30 px gaps is
		// 1.25 steps, which rounds to 1.
		float steps = slideLength / (distanceHorizontalPix * 2f);
		distance = (int)Mathf.Round(steps) * ((!negative) ? 1 : (-1));
		if (maxSlide >= 0 || minSlide >= 0)
		{
			// limit is the lock bound for the drag's direction, or 100 when that side has none.
			// Beyond limit + 0.15 steps the offset is scaled back to that point and distance is
			// pinned. With limit 1, a 2-step drag scales by 1.15 / 2 = 0.575 and gives distance
			// ±1.
			int limit = (!negative) ? ((minSlide >= 0) ? minSlide : 100) : ((maxSlide >= 0) ? maxSlide : 100);
			if (steps > limit + 0.15f)
			{
				x *= (limit + 0.15f) / steps;
				y *= (limit + 0.15f) / steps;
				distance = limit * ((!negative) ? 1 : (-1));
			}
		}
		for (int i = 0; i <= 12; i++)
		{
			if (slideArray[i].x != 0 || slideArray[i].y != 0)
			{
				gemArray[slideArray[i].x][slideArray[i].y].Slide(x, y, axis);
			}
		}
		for (int j = 0; j < 20; j++)
		{
			auxDownGemArray[j].Slide(x, y, axis);
			auxUpGemArray[j].Slide(x, y, axis);
		}
		// Once 250 ms have passed since Drag, quickSlide stays false for the rest of the drag.
		// Within that window, a drag that rounds to 0 but exceeds a tenth of a gap becomes a
		// one-step move, unless a lock bound of 0 forbids that side. For example, 5 px with 30 px
		// gaps is 0.08 steps but over 3 px, so distance becomes ±1.
		if (!tutorialSlideEnable && quickSlide)
		{
			quickSlide = (DateTime.Now - DragTime).TotalMilliseconds < 250.0;
			if (quickSlide && distance == 0 && slideLength > distanceHorizontalPix / 10f)
			{
				if (negative)
				{
					if (maxSlide != 0)
					{
						distance = -1;
					}
				}
				else if (minSlide != 0)
				{
					distance = 1;
				}
			}
		}
	}

	/// <summary>
	/// Commits the move. It shifts the line's gem references by distance·2 slots in gemArray, calls
	/// GemLock.ChangePos for each moved gem, fills the vacated end with spares and returns
	/// pushed-off gems to the pools. It then starts the settle animation and a join check. Its
	/// Disable is matched by the Enable in Update when the settle animation ends.
	/// </summary>
	public static void Drop(int axis)
	{
		if (tutorialSlideEnable)
		{
			// In a tutorial the arrow's start cell follows the move: one step is two columns in a
			// row, or one row and one column on a diagonal.
			int columnChange = 0;
			int rowChange = 0;
			switch (axis)
			{
			case 1:
				columnChange = distance * 2;
				break;
			case 2:
				columnChange = -distance;
				rowChange = distance;
				break;
			case 3:
				columnChange = distance;
				rowChange = distance;
				break;
			}
			arrowMoveFrom.x += columnChange;
			arrowMoveFrom.y += rowChange;
		}
		if (!sliding)
		{
			return;
		}
		Disable();
		bool orientationUp = slideArray[0].x + slideArray[0].y % 2 == 0;
		// The line's gems are copied first. After the shift, the entries still set in
		// temporarilyGems are the gems pushed off the line.
		GemPosition[] oldPositions = new GemPosition[13];
		for (int i = 0; i < 13; i++)
		{
			if (i < length)
			{
				temporarilyGems[i] = gemArray[slideArray[i].x][slideArray[i].y];
				oldPositions[i] = new GemPosition(slideArray[i].x, slideArray[i].y);
			}
			else
			{
				temporarilyGems[i] = null;
			}
		}
		if (distance > 0)
		{
			// For length 9 and distance 1, indices 6 down to 0 move up two slots, and the gems at
			// 7 and 8 stay in temporarilyGems.
			for (int i = length - Mathf.Abs(distance) * 2 - 1; i >= 0; i--)
			{
				int x = slideArray[i + distance * 2].x;
				int y = slideArray[i + distance * 2].y;
				gemArray[x][y] = temporarilyGems[i];
				temporarilyGems[i] = null;
				GemLock.ChangePos(oldPositions[i].x, oldPositions[i].y, new GemPosition(x, y));
			}
		}
		else
		{
			// Negative moves shift down, and so does distance 0, which rewrites every cell with
			// its own gem. Slot i takes the gem from i + 2·|distance|, leaving the first
			// 2·|distance| gems off the line.
			for (int i = 0; i < length - Mathf.Abs(distance) * 2; i++)
			{
				int x = slideArray[i].x;
				int y = slideArray[i].y;
				gemArray[x][y] = temporarilyGems[i + -distance * 2];
				temporarilyGems[i + -distance * 2] = null;
				GemLock.ChangePos(oldPositions[i + -distance * 2].x, oldPositions[i + -distance * 2].y, new GemPosition(x, y));
			}
		}
		// The freed slots take spares from the side they came in on. Positive moves use spare
		// distance - j/2 - 1, so slot 0 gets the farthest start spare used; distance 2 fills slots
		// 0 to 3 from spares 1, 1, 0, 0. Negative moves use 10 + (2·|distance| - j - 1)/2, so the
		// last slot gets the farthest end spare.
		for (int j = 0; j < Mathf.Abs(distance * 2) && j < length; j++)
		{
			if (distance > 0)
			{
				if (orientationUp ^ (j % 2 == 0))
				{
					gemArray[slideArray[j].x][slideArray[j].y] = auxUpGemArray[distance - j / 2 - 1];
					auxUpGemArray[distance - j / 2 - 1] = null;
				}
				else
				{
					gemArray[slideArray[j].x][slideArray[j].y] = auxDownGemArray[distance - j / 2 - 1];
					auxDownGemArray[distance - j / 2 - 1] = null;
				}
			}
			else if (orientationUp ^ (j % 2 == 0) ^ (length % 2 == 0))
			{
				gemArray[slideArray[length - j - 1].x][slideArray[length - j - 1].y] = auxUpGemArray[10 + (-distance * 2 - j - 1) / 2];
				auxUpGemArray[10 + (-distance * 2 - j - 1) / 2] = null;
			}
			else
			{
				gemArray[slideArray[length - j - 1].x][slideArray[length - j - 1].y] = auxDownGemArray[10 + (-distance * 2 - j - 1) / 2];
				auxDownGemArray[10 + (-distance * 2 - j - 1) / 2] = null;
			}
		}
		// Each pushed-off gem goes into the first empty slot of the pool matching its orientation;
		// setting l to 20 ends the search after one placement.
		for (int k = 0; k < 13; k++)
		{
			if (!(temporarilyGems[k] != null))
			{
				continue;
			}
			bool gemUp = temporarilyGems[k].OrientationUp;
			for (int l = 0; l < 20; l++)
			{
				if (gemUp)
				{
					if (auxUpGemArray[l] == null)
					{
						auxUpGemArray[l] = temporarilyGems[k];
						temporarilyGems[k] = null;
						l = 20;
					}
				}
				else if (auxDownGemArray[l] == null)
				{
					auxDownGemArray[l] = temporarilyGems[k];
					temporarilyGems[k] = null;
					l = 20;
				}
			}
		}
		// checkJoin runs while Drop's own Disable still counts, so a join it starts lifts the
		// count above 1 and HelpSystem gets no board.
		AutoSlide(axis);
		checkJoin(first: true);
		sliding = false;
	}

	/// <summary>
	/// Measures how far the gem now in the line's first slot is from its home cell. Every line gem
	/// and spare received the same Slide offset, so Update eases the whole line back by that vector
	/// at 0.25 s per step; half a step left over takes 0.125 s. A zero offset gives a zero
	/// duration, and any elapsed time then divides to infinity, which Update clamps to 1.
	/// </summary>
	private static void AutoSlide(int axis)
	{
		autoSlide = true;
		autoSlideAxis = axis;
		autoSlideStart = DateTime.Now;
		autoSlideDistanceX = gemArray[slideArray[0].x][slideArray[0].y].virtualPos.x - positionArray[slideArray[0].x][slideArray[0].y].x;
		autoSlideDistanceY = gemArray[slideArray[0].x][slideArray[0].y].virtualPos.y - positionArray[slideArray[0].x][slideArray[0].y].y;
		float steps = Mathf.Sqrt(autoSlideDistanceX * autoSlideDistanceX + autoSlideDistanceY * autoSlideDistanceY) / (2f * distanceHorizontalPix);
		autoSlideTime = 0.25f * steps;
	}

	/// <summary>
	/// Amber, amethyst and diamond act as wildcards that match any type in the join checks.
	/// </summary>
	private static bool IsUniversal(int n)
	{
		if (n != Gem.AMBER && n != Gem.AMETYST)
		{
			return n == Gem.DIAMOND;
		}
		return true;
	}

	/// <summary>
	/// Scans the board row by row for a join: a middle cell (i, j-1), its left and right
	/// neighbours, and the cell above or below it. Each join found starts JoinCoroutin. Wildcards
	/// match anything and locked cells never join. Afterwards it snapshots the board for HelpSystem
	/// and clears the help arrow. first is passed on to skip JoinCoroutin's opening delay.
	/// </summary>
	public static void checkJoin(bool first)
	{
		int type = 0;
		bool joined = false;
		for (int i = 0; i < 4 && !joined; i++)
		{
			for (int j = 0; j < 13 && !joined; j++)
			{
				// First pattern: a coal, silver or gold middle with three matching outer cells.
				// Off-board or empty neighbours throw, and the catches count that as no match.
				try
				{
					if (i != 0 && (gemArray[i - 1][j - 1].Type == gemArray[i][j - 2].Type || IsUniversal(gemArray[i - 1][j - 1].Type) || IsUniversal(gemArray[i][j - 2].Type)) && (gemArray[i][j - 2].Type == gemArray[i][j].Type || IsUniversal(gemArray[i][j].Type) || IsUniversal(gemArray[i][j - 2].Type)) && (gemArray[i][j].Type == gemArray[i - 1][j - 1].Type || IsUniversal(gemArray[i - 1][j - 1].Type) || IsUniversal(gemArray[i][j].Type)) && !GemLock.IsLocked(i - 1, j - 1) && !GemLock.IsLocked(i, j - 2) && !GemLock.IsLocked(i, j) && gemArray[i][j].Type != Gem.STONE)
					{
						// Coal gains 3, capped at 13, so 11 becomes 13, which makes JoinCoroutin
						// set off a wave.
						if (gemArray[i][j - 1].Type == Gem.COAL)
						{
							type = Gem.COAL;
							int value = Mathf.Min(13, gemArray[i][j - 1].Value + 3);
							dialogShadow.GetComponent<MonoBehaviour>().StartCoroutine(JoinCoroutin(type, i, j - 1, value, first));
							joined = true;
						}
						if (gemArray[i][j - 1].Type == Gem.SILVER)
						{
							// Silver and gold take the outer cells' type, skipping wildcards, with
							// value 1 plus the three outer values, capped at 25; values 2, 3 and 4
							// give 10.
							int value = Mathf.Min(25, 1 + gemArray[i - 1][j - 1].Value + gemArray[i][j - 2].Value + gemArray[i][j].Value);
							type = ((!IsUniversal(gemArray[i][j].Type)) ? gemArray[i][j].Type : ((!IsUniversal(gemArray[i][j - 2].Type)) ? gemArray[i][j - 2].Type : gemArray[i - 1][j - 1].Type));
							dialogShadow.GetComponent<MonoBehaviour>().StartCoroutine(JoinCoroutin(type, i, j - 1, value, first));
							joined = true;
							Wolf.StartWolf();
						}
						if (gemArray[i][j - 1].Type == Gem.GOLD)
						{
							int value = Mathf.Min(25, 1 + gemArray[i - 1][j - 1].Value + gemArray[i][j - 2].Value + gemArray[i][j].Value);
							type = ((!IsUniversal(gemArray[i][j].Type)) ? gemArray[i][j].Type : ((!IsUniversal(gemArray[i][j - 2].Type)) ? gemArray[i][j - 2].Type : gemArray[i - 1][j - 1].Type));
							dialogShadow.GetComponent<MonoBehaviour>().StartCoroutine(JoinCoroutin(type, i, j - 1, value, first));
							joined = true;
							GamePlace.dummy.StartCoroutine(Transformation.Transform(3, 0.5f));
						}
					}
				}
				catch (IndexOutOfRangeException)
				{
				}
				catch (NullReferenceException)
				{
				}
				// Second pattern: three in a row ending at (i, j), plus the cell above the middle
				// when (i, j) points up, or below it when (i, j) points down. Both patterns are
				// tried for the same cell even after the first starts a join; the loop conditions
				// stop the scan only before the next cell.
				int rowType = is3InRow(i, j);
				if (rowType != 0)
				{
					if (gemArray[i][j].OrientationUp && i != 0 && gemArray[i][j - 1].Type != Gem.COAL)
					{
						if ((gemArray[i - 1][j - 1].Type == rowType || IsUniversal(gemArray[i - 1][j - 1].Type) || IsUniversal(rowType)) && !GemLock.IsLocked(i, j - 2) && !GemLock.IsLocked(i - 1, j - 1) && !GemLock.IsLocked(i, j))
						{
							// Value is the sum of all four, capped at 25. Type is the first
							// non-wildcard of the cell above, left, middle and right. If all four
							// are wildcards, the join makes a value-25 gem of a random simple
							// type. Coal and stone results start no join.
							int value = gemArray[i - 1][j - 1].Value + gemArray[i][j - 2].Value + gemArray[i][j - 1].Value + gemArray[i][j].Value;
							value = Mathf.Min(25, value);
							type = gemArray[i - 1][j - 1].Type;
							if (IsUniversal(type))
							{
								type = gemArray[i][j - 2].Type;
								if (IsUniversal(type))
								{
									type = gemArray[i][j - 1].Type;
									if (IsUniversal(type))
									{
										type = gemArray[i][j].Type;
										if (IsUniversal(type))
										{
											value = 25;
											type = SimpleGem;
											joined = true;
										}
									}
								}
							}
							if (type != Gem.COAL && type != Gem.STONE)
							{
								dialogShadow.GetComponent<MonoBehaviour>().StartCoroutine(JoinCoroutin(type, i, j - 1, value, first));
								joined = true;
							}
						}
					}
					else if (!gemArray[i][j].OrientationUp && i != 3 && (gemArray[i + 1][j - 1].Type == rowType || IsUniversal(gemArray[i + 1][j - 1].Type) || IsUniversal(rowType)) && !GemLock.IsLocked(i, j - 2) && !GemLock.IsLocked(i + 1, j - 1) && !GemLock.IsLocked(i, j))
					{
						// Same rules as above, using the cell below the middle.
						int value = gemArray[i + 1][j - 1].Value + gemArray[i][j - 2].Value + gemArray[i][j - 1].Value + gemArray[i][j].Value;
						value = Mathf.Min(25, value);
						type = gemArray[i + 1][j - 1].Type;
						if (IsUniversal(type))
						{
							type = gemArray[i][j - 2].Type;
							if (IsUniversal(type))
							{
								type = gemArray[i][j - 1].Type;
								if (IsUniversal(type))
								{
									type = gemArray[i][j].Type;
									if (IsUniversal(type))
									{
										value = 25;
										type = SimpleGem;
										joined = true;
									}
								}
							}
						}
						if (type != Gem.COAL && type != Gem.STONE)
						{
							dialogShadow.GetComponent<MonoBehaviour>().StartCoroutine(JoinCoroutin(type, i, j - 1, value, first));
							joined = true;
						}
					}
				}
			}
		}
		// Empty slots go into the snapshot as GemInfo(0, 0).
		GemInfo[,] board = new GemInfo[4, 13];
		for (int k = 0; k < 4; k++)
		{
			for (int l = 0; l < 13; l++)
			{
				if (gemArray[k][l] != null)
				{
					board[k, l] = gemArray[k][l].gemInfo;
				}
				else
				{
					board[k, l] = new GemInfo(0, 0);
				}
			}
		}
		// JoinCoroutin calls Disable before its first yield, and StartCoroutine runs that part at
		// once, so any join started in this scan has already raised the count. The caller's own
		// Disable accounts for at most 1.
		if (disable <= 1)
		{
			HelpSystem.NewGemOrder(board);
		}
		helpSlideEnable = false;
	}

	/// <summary>
	/// Returns the shared type of (i, j-2), (i, j-1) and (i, j), or 0 when they do not form a row.
	/// A coal middle needs the two ends to have exactly the same type and returns COAL. Otherwise
	/// wildcards match anything, and the type comes from the rightmost non-wildcard of the last two
	/// cells. If both are wildcards, the left cell's type is returned unchecked. Missing cells
	/// throw and count as no row.
	/// </summary>
	private static int is3InRow(int i, int j)
	{
		try
		{
			if (j - 2 >= 0 && gemArray[i][j - 2] != null)
			{
				if (gemArray[i][j - 1].Type == Gem.COAL)
				{
					if (gemArray[i][j - 2].Type == gemArray[i][j].Type)
					{
						return Gem.COAL;
					}
					return 0;
				}
				int type = gemArray[i][j].Type;
				if (IsUniversal(type))
				{
					type = gemArray[i][j - 1].Type;
					if (IsUniversal(type))
					{
						type = gemArray[i][j - 2].Type;
						return type;
					}
				}
				if ((gemArray[i][j - 1].Type == type || IsUniversal(gemArray[i][j - 1].Type)) && (gemArray[i][j - 2].Type == type || IsUniversal(gemArray[i][j - 2].Type)))
				{
					return type;
				}
			}
		}
		catch (IndexOutOfRangeException)
		{
		}
		catch (NullReferenceException)
		{
		}
		return 0;
	}

	/// <summary>
	/// True if any board gem has the given type; empty slots throw and are skipped.
	/// </summary>
	public static bool IsGemOnField(int type)
	{
		bool result = false;
		for (int i = 0; i < 4 && !result; i++)
		{
			for (int j = 0; j < 13 && !result; j++)
			{
				try
				{
					if (gemArray[i][j].Type == type)
					{
						result = true;
					}
				}
				catch (IndexOutOfRangeException)
				{
				}
				catch (NullReferenceException)
				{
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Sets g's type and value, either from ngd or by one roll in 0 to 100 against stacked
	/// percentages from Evolution: amber, amethyst, diamond, stone, then coal, silver and gold,
	/// with a simple gem for the rest. Chances of 2, 1, 0.5 and 3 give amber below 2, amethyst
	/// below 3, diamond below 3.5 and stone below 6.5. Coal, silver and gold appear only, at double
	/// chance, on down cells filled with joinOrSelect set.
	/// </summary>
	public static void NewGem(Gem g, bool up, bool firstFill, bool joinOrSelect)
	{
		// Any new gem also dismisses a showing help arrow and starts its fade-out.
		if (helpSlideEnable)
		{
			endShowingArrow = GamePlace.getTime();
			helpSlideEnable = false;
		}
		if (ngd == null)
		{
			float amberChance = Evolution.SpecilGemProbability(Gem.AMBER);
			float amethystChance = Evolution.SpecilGemProbability(Gem.AMETYST);
			float diamondChance = Evolution.SpecilGemProbability(Gem.DIAMOND);
			float stoneChance = Evolution.SpecilGemProbability(Gem.STONE);
			float coalChance = (joinOrSelect && !up) ? (Evolution.SpecilGemProbability(Gem.COAL) * 2f) : 0f;
			float silverChance = (joinOrSelect && !up) ? (Evolution.SpecilGemProbability(Gem.SILVER) * 2f) : 0f;
			float goldChance = (joinOrSelect && !up) ? (Evolution.SpecilGemProbability(Gem.GOLD) * 2f) : 0f;
			GemInfo gemInfo;
			float roll = Random.Range(0f, 100f);
			if (roll < amberChance)
			{
				gemInfo = new GemInfo(Gem.AMBER, 1);
			}
			else if (roll < amberChance + amethystChance)
			{
				gemInfo = new GemInfo(Gem.AMETYST, 4);
			}
			else if (roll < amberChance + amethystChance + diamondChance)
			{
				gemInfo = new GemInfo(Gem.DIAMOND, 7);
			}
			else if (roll < amberChance + amethystChance + diamondChance + stoneChance)
			{
				gemInfo = new GemInfo(Gem.STONE, 1);
			}
			else if (roll < amberChance + amethystChance + diamondChance + stoneChance + coalChance)
			{
				gemInfo = new GemInfo(Gem.COAL, 1);
			}
			else if (roll < amberChance + amethystChance + diamondChance + stoneChance + coalChance + silverChance)
			{
				gemInfo = new GemInfo(Gem.SILVER, 1);
			}
			else if (roll < amberChance + amethystChance + diamondChance + stoneChance + coalChance + silverChance + goldChance)
			{
				gemInfo = new GemInfo(Gem.GOLD, 1);
			}
			else
			{
				gemInfo = new GemInfo(SimpleGem, 1);
			}
			g.setParams(gemInfo.type, gemInfo.value, up);
		}
		else
		{
			GemInfo gemInfo = ngd(up, firstFill, joinOrSelect);
			g.setParams(gemInfo.type, gemInfo.value, up);
		}
	}

	/// <summary>
	/// Gives a random simple type from 1 to 4, or 1 to 5 once the current stage is not 0, because
	/// the int Random.Range excludes its upper bound. In challenge mode, stage 3 re-rolls FIRE and
	/// stage 6 re-rolls SOUL by calling itself.
	/// </summary>
	public static int SimpleGem
	{
		get
		{
			int typeLimit = ((_Save.saveData.CurrentStages.currentStage != 0) ? 6 : 5);
			int type = Random.Range(1, typeLimit);
			if (GamePlace.Mode == GameMode.CHALLENGE)
			{
				switch (_Save.saveData.CurrentStages.currentStage)
				{
				case 3:
					if (type == Gem.FIRE)
					{
						type = SimpleGem;
					}
					break;
				case 6:
					if (type == Gem.SOUL)
					{
						type = SimpleGem;
					}
					break;
				}
			}
			return type;
		}
	}

	/// <summary>
	/// Plays a join at the middle cell (line, column). It raises the Disable count, can show the
	/// tutorial glow, calls GemLock.Delete on the middle and animates the four cells. After 0.2 s
	/// it gives the middle the new type and value and refills the three outer cells. Then a coal of
	/// value 13 starts Wave, which later checks joins and calls Enable; otherwise it waits 0.15 s,
	/// checks again and calls Enable itself.
	/// </summary>
	private static IEnumerator JoinCoroutin(int type, int line, int column, int value, bool first)
	{
		HelpSystem.Join();
		Disable();
		if (!first)
		{
			yield return new WaitForSeconds(0.2f);
		}
		if (tutorialJoin)
		{
			yield return new WaitForSeconds(0.25f);
			bool up = (line + column) % 2 == 0;
			GameObject.Find("TutorialTriangleGlowing").transform.localPosition = gemArray[line][column].transform.localPosition + new Vector3(0f, 0f, -2.5f);
			GameObject.Find("TutorialTriangleGlowing").GetComponent<Animation>().Play("tutorialJoinGlowe" + (up ? string.Empty : "down"));
			yield return new WaitForSeconds(1.25f);
		}
		GemLock.Delete(line, column);
		GameObject.Find("JoinSound").GetComponent<AudioSource>().Play();
		// An even row plus column means a down-pointing middle with up-pointing outer cells and
		// the third outer cell in the row above. An odd middle uses the row below.
		if ((line + column) % 2 == 0)
		{
			gemArray[line - 1][column].GetComponentsInChildren<Animation>()[0].Play("triangleupmidle");
			gemArray[line][column - 1].GetComponentsInChildren<Animation>()[0].Play("triangleupleft");
			gemArray[line][column].GetComponentsInChildren<Animation>()[0].Play("triangleupcenter");
			gemArray[line][column + 1].GetComponentsInChildren<Animation>()[0].Play("triangleupright");
			dialogShadow.GetComponent<MonoBehaviour>().StartCoroutine(StartJoinEffect(gemArray[line][column], up: true));
			yield return new WaitForSeconds(0.2f);
			gemArray[line][column].setParams(type, value, (line + column) % 2 == 1);
			// The outer cells get new gems with joinOrSelect set, so down-pointing ones can roll
			// coal, silver or gold.
			NewGem(gemArray[line][column - 1], (line + column) % 2 == 0, firstFill: false, joinOrSelect: true);
			NewGem(gemArray[line][column + 1], (line + column) % 2 == 0, firstFill: false, joinOrSelect: true);
			NewGem(gemArray[line - 1][column], (line + column) % 2 == 0, firstFill: false, joinOrSelect: true);
			gemArray[line - 1][column].GetComponentsInChildren<Transform>()[1].localPosition = new Vector3(0.88f, -0.78f, 0f);
			gemArray[line][column - 1].GetComponentsInChildren<Transform>()[1].localPosition = new Vector3(0.88f, -0.78f, 0f);
			gemArray[line][column + 1].GetComponentsInChildren<Transform>()[1].localPosition = new Vector3(0.88f, -0.78f, 0f);
			gemArray[line - 1][column].GetComponentsInChildren<Animation>()[0].GetComponent<Animation>()["gemin"].speed = 1.8f;
			gemArray[line][column - 1].GetComponentsInChildren<Animation>()[0].GetComponent<Animation>()["gemin"].speed = 1.8f;
			gemArray[line][column + 1].GetComponentsInChildren<Animation>()[0].GetComponent<Animation>()["gemin"].speed = 1.8f;
			gemArray[line - 1][column].GetComponentsInChildren<Animation>()[0].Play("gemin");
			gemArray[line][column - 1].GetComponentsInChildren<Animation>()[0].Play("gemin");
			gemArray[line][column + 1].GetComponentsInChildren<Animation>()[0].Play("gemin");
			gemArray[line - 1][column].GetComponentsInChildren<Animation>()[0].GetComponent<Animation>()["gemin"].speed = 1f;
			gemArray[line][column - 1].GetComponentsInChildren<Animation>()[0].GetComponent<Animation>()["gemin"].speed = 1f;
			gemArray[line][column + 1].GetComponentsInChildren<Animation>()[0].GetComponent<Animation>()["gemin"].speed = 1f;
			gemArray[line][column].GetComponentsInChildren<Animation>()[0].Stop();
			gemArray[line][column].GetComponentsInChildren<Transform>()[1].rotation = new Quaternion(0f, 0f, 0f, 0f);
			gemArray[line][column].GetComponentsInChildren<Transform>()[1].transform.localScale = new Vector3(1f, 1f, 1f);
			gemArray[line][column].GetComponentsInChildren<Transform>()[1].localPosition = new Vector3(0.88f, -0.78f, 0f);
		}
		else
		{
			gemArray[line][column - 1].GetComponentsInChildren<Animation>()[0].Play("triangledownleft");
			gemArray[line][column].GetComponentsInChildren<Animation>()[0].Play("triangledowncenter");
			gemArray[line][column + 1].GetComponentsInChildren<Animation>()[0].Play("triangledownright");
			gemArray[line + 1][column].GetComponentsInChildren<Animation>()[0].Play("triangledownmidle");
			dialogShadow.GetComponent<MonoBehaviour>().StartCoroutine(StartJoinEffect(gemArray[line][column], up: false));
			yield return new WaitForSeconds(0.2f);
			gemArray[line][column].setParams(type, value, (line + column) % 2 == 1);
			NewGem(gemArray[line][column - 1], (line + column) % 2 == 0, firstFill: false, joinOrSelect: true);
			NewGem(gemArray[line][column + 1], (line + column) % 2 == 0, firstFill: false, joinOrSelect: true);
			NewGem(gemArray[line + 1][column], (line + column) % 2 == 0, firstFill: false, joinOrSelect: true);
			gemArray[line][column - 1].GetComponentsInChildren<Transform>()[1].localPosition = new Vector3(0.88f, -0.78f, 0f);
			gemArray[line][column + 1].GetComponentsInChildren<Transform>()[1].localPosition = new Vector3(0.88f, -0.78f, 0f);
			gemArray[line + 1][column].GetComponentsInChildren<Transform>()[1].localPosition = new Vector3(0.88f, -0.78f, 0f);
			gemArray[line][column - 1].GetComponentsInChildren<Animation>()[0].Play("gemin");
			gemArray[line][column + 1].GetComponentsInChildren<Animation>()[0].Play("gemin");
			gemArray[line + 1][column].GetComponentsInChildren<Animation>()[0].Play("gemin");
			gemArray[line][column].GetComponentsInChildren<Animation>()[0].Stop();
			gemArray[line][column].GetComponentsInChildren<Transform>()[1].rotation = new Quaternion(0f, 0f, 0f, 0f);
			gemArray[line][column].GetComponentsInChildren<Transform>()[1].transform.localScale = new Vector3(1f, 1f, 1f);
			gemArray[line][column].GetComponentsInChildren<Transform>()[1].localPosition = new Vector3(0.88f, -0.78f, 0f);
		}
		// A coal reaching 13 hands the closing checkJoin and Enable over to Wave.
		if (type == Gem.COAL && value == 13)
		{
			blackGemEffect.transform.position = gemArray[line][column].transform.position;
			blackGemEffect.GetComponent<ParticleSystem>().Play();
			dialogShadow.GetComponent<MonoBehaviour>().StartCoroutine(Wave(line, column, goodBumm: true));
		}
		else
		{
			// The join check runs before Enable, so a join it starts finds the count above 1 and
			// HelpSystem gets no board.
			yield return new WaitForSeconds(0.15f);
			checkJoin(first: false);
			Enable();
		}
		Stage.Tutorial(TutorialEvent.JOIN_DONE, new GemInfo(type, value));
	}

	/// <summary>
	/// Sends rings outward from (line, column) by row-plus-column index distance, starting at 2,
	/// one ring every 0.075 s, up to |column - 6| + 6; column 2 gives rings 2 to 10. Without
	/// goodBumm, base gems in a ring drop to value 1. With it, each has a 1 in 5 chance to gain 3,
	/// 6 or 9 (12 only on an exact roll of 4), capped at 25. Off-board cells throw and are skipped.
	/// It ends with a join check and an Enable.
	/// </summary>
	public static IEnumerator Wave(int line, int column, bool goodBumm)
	{
		GameObject.Find("BlackExp").GetComponent<AudioSource>().Play();
		for (int i = 2; i < Mathf.Abs(column - 6) + 7; i++)
		{
			for (int j = 0; j < 13; j++)
			{
				for (int k = 0; k < 5; k++)
				{
					if (Mathf.Abs(line - k) + Mathf.Abs(column - j) != i)
					{
						continue;
					}
					try
					{
						bool transform = true;
						int valueUp = -gemArray[k][j].Value + 1;
						Animation anim = gemArray[k][j].GetComponentInChildren<Animation>();
						if (!anim.isPlaying)
						{
							anim.Play("gemWaveRight");
						}
						if (goodBumm)
						{
							transform = Random.Range(0, 5) == 0;
							// The cast applies to the roll before the multiply, so a roll in 1.5
							// to 4 truncates to 1, 2 or 3 before it is tripled.
							valueUp = (int)Random.Range(1.5f, 4f) * 3;
						}
						if (!transform || gemArray[k][j].Type > Gem.BaseGemMaxNum)
						{
							continue;
						}
						if (goodBumm)
						{
							valueUp = ((gemArray[k][j].Value + valueUp <= 25) ? valueUp : (25 - gemArray[k][j].Value));
						}
						dialogShadow.GetComponent<MonoBehaviour>().StartCoroutine(PlusGemValue(k, j, valueUp));
					}
					catch (Exception)
					{
					}
				}
			}
			yield return new WaitForSeconds(0.075f);
		}
		yield return new WaitForSeconds(0.25f);
		checkJoin(first: false);
		Enable();
	}

	/// <summary>
	/// Adds plus to the gem's value after 0.15 s.
	/// </summary>
	private static IEnumerator PlusGemValue(int line, int column, int plus)
	{
		yield return new WaitForSeconds(0.15f);
		gemArray[line][column].Value += plus;
	}

	/// <summary>
	/// Plays the up or down particle effect at the gem and moves it with the gem every 0.1 s until
	/// it stops. Because effectGem is static, the effect follows the gem of the most recent call.
	/// </summary>
	private static IEnumerator StartJoinEffect(Gem gem, bool up)
	{
		effectGem = gem;
		if (up)
		{
			joinUpEffect.transform.position = effectGem.transform.position;
			joinUpEffect.GetComponent<ParticleSystem>().Play();
			while (joinUpEffect.GetComponent<ParticleSystem>().isPlaying)
			{
				joinUpEffect.transform.position = effectGem.transform.position;
				yield return new WaitForSeconds(0.1f);
			}
		}
		else
		{
			joinDownEffect.transform.position = effectGem.transform.position;
			joinDownEffect.GetComponent<ParticleSystem>().Play();
			while (joinDownEffect.GetComponent<ParticleSystem>().isPlaying)
			{
				joinDownEffect.transform.position = effectGem.transform.position;
				yield return new WaitForSeconds(0.1f);
			}
		}
		yield return new WaitForSeconds(0.01f);
	}

	/// <summary>
	/// Finds the 40 board gems and 40 spares by object name. Row r holds columns 3 - r to 9 + r, so
	/// the rows have 7, 9, 11 and 13 cells. Board gems start fully transparent.
	/// </summary>
	private void InicilalizeGemArray()
	{
		auxDownGemArray = new Gem[20];
		auxUpGemArray = new Gem[20];
		gemArray = new Gem[4][];
		for (int i = 0; i < gemArray.Length; i++)
		{
			gemArray[i] = new Gem[13];
		}
		gemArray[0][3] = GameObject.Find("Gem1").GetComponent<Gem>();
		gemArray[0][4] = GameObject.Find("Gem2").GetComponent<Gem>();
		gemArray[0][5] = GameObject.Find("Gem3").GetComponent<Gem>();
		gemArray[0][6] = GameObject.Find("Gem4").GetComponent<Gem>();
		gemArray[0][7] = GameObject.Find("Gem5").GetComponent<Gem>();
		gemArray[0][8] = GameObject.Find("Gem6").GetComponent<Gem>();
		gemArray[0][9] = GameObject.Find("Gem7").GetComponent<Gem>();
		gemArray[1][2] = GameObject.Find("Gem8").GetComponent<Gem>();
		gemArray[1][3] = GameObject.Find("Gem9").GetComponent<Gem>();
		gemArray[1][4] = GameObject.Find("Gem10").GetComponent<Gem>();
		gemArray[1][5] = GameObject.Find("Gem11").GetComponent<Gem>();
		gemArray[1][6] = GameObject.Find("Gem12").GetComponent<Gem>();
		gemArray[1][7] = GameObject.Find("Gem13").GetComponent<Gem>();
		gemArray[1][8] = GameObject.Find("Gem14").GetComponent<Gem>();
		gemArray[1][9] = GameObject.Find("Gem15").GetComponent<Gem>();
		gemArray[1][10] = GameObject.Find("Gem16").GetComponent<Gem>();
		gemArray[2][1] = GameObject.Find("Gem17").GetComponent<Gem>();
		gemArray[2][2] = GameObject.Find("Gem18").GetComponent<Gem>();
		gemArray[2][3] = GameObject.Find("Gem19").GetComponent<Gem>();
		gemArray[2][4] = GameObject.Find("Gem20").GetComponent<Gem>();
		gemArray[2][5] = GameObject.Find("Gem21").GetComponent<Gem>();
		gemArray[2][6] = GameObject.Find("Gem22").GetComponent<Gem>();
		gemArray[2][7] = GameObject.Find("Gem23").GetComponent<Gem>();
		gemArray[2][8] = GameObject.Find("Gem24").GetComponent<Gem>();
		gemArray[2][9] = GameObject.Find("Gem25").GetComponent<Gem>();
		gemArray[2][10] = GameObject.Find("Gem26").GetComponent<Gem>();
		gemArray[2][11] = GameObject.Find("Gem27").GetComponent<Gem>();
		gemArray[3][0] = GameObject.Find("Gem28").GetComponent<Gem>();
		gemArray[3][1] = GameObject.Find("Gem29").GetComponent<Gem>();
		gemArray[3][2] = GameObject.Find("Gem30").GetComponent<Gem>();
		gemArray[3][3] = GameObject.Find("Gem31").GetComponent<Gem>();
		gemArray[3][4] = GameObject.Find("Gem32").GetComponent<Gem>();
		gemArray[3][5] = GameObject.Find("Gem33").GetComponent<Gem>();
		gemArray[3][6] = GameObject.Find("Gem34").GetComponent<Gem>();
		gemArray[3][7] = GameObject.Find("Gem35").GetComponent<Gem>();
		gemArray[3][8] = GameObject.Find("Gem36").GetComponent<Gem>();
		gemArray[3][9] = GameObject.Find("Gem37").GetComponent<Gem>();
		gemArray[3][10] = GameObject.Find("Gem38").GetComponent<Gem>();
		gemArray[3][11] = GameObject.Find("Gem39").GetComponent<Gem>();
		gemArray[3][12] = GameObject.Find("Gem40").GetComponent<Gem>();
		auxDownGemArray[0] = GameObject.Find("AuxDownGem1").GetComponent<Gem>();
		auxDownGemArray[1] = GameObject.Find("AuxDownGem2").GetComponent<Gem>();
		auxDownGemArray[2] = GameObject.Find("AuxDownGem3").GetComponent<Gem>();
		auxDownGemArray[3] = GameObject.Find("AuxDownGem4").GetComponent<Gem>();
		auxDownGemArray[4] = GameObject.Find("AuxDownGem5").GetComponent<Gem>();
		auxDownGemArray[5] = GameObject.Find("AuxDownGem6").GetComponent<Gem>();
		auxDownGemArray[6] = GameObject.Find("AuxDownGem7").GetComponent<Gem>();
		auxDownGemArray[7] = GameObject.Find("AuxDownGem8").GetComponent<Gem>();
		auxDownGemArray[8] = GameObject.Find("AuxDownGem9").GetComponent<Gem>();
		auxDownGemArray[9] = GameObject.Find("AuxDownGem10").GetComponent<Gem>();
		auxDownGemArray[10] = GameObject.Find("AuxDownGem11").GetComponent<Gem>();
		auxDownGemArray[11] = GameObject.Find("AuxDownGem12").GetComponent<Gem>();
		auxDownGemArray[12] = GameObject.Find("AuxDownGem13").GetComponent<Gem>();
		auxDownGemArray[13] = GameObject.Find("AuxDownGem14").GetComponent<Gem>();
		auxDownGemArray[14] = GameObject.Find("AuxDownGem15").GetComponent<Gem>();
		auxDownGemArray[15] = GameObject.Find("AuxDownGem16").GetComponent<Gem>();
		auxDownGemArray[16] = GameObject.Find("AuxDownGem17").GetComponent<Gem>();
		auxDownGemArray[17] = GameObject.Find("AuxDownGem18").GetComponent<Gem>();
		auxDownGemArray[18] = GameObject.Find("AuxDownGem19").GetComponent<Gem>();
		auxDownGemArray[19] = GameObject.Find("AuxDownGem20").GetComponent<Gem>();
		auxUpGemArray[0] = GameObject.Find("AuxUpGem1").GetComponent<Gem>();
		auxUpGemArray[1] = GameObject.Find("AuxUpGem2").GetComponent<Gem>();
		auxUpGemArray[2] = GameObject.Find("AuxUpGem3").GetComponent<Gem>();
		auxUpGemArray[3] = GameObject.Find("AuxUpGem4").GetComponent<Gem>();
		auxUpGemArray[4] = GameObject.Find("AuxUpGem5").GetComponent<Gem>();
		auxUpGemArray[5] = GameObject.Find("AuxUpGem6").GetComponent<Gem>();
		auxUpGemArray[6] = GameObject.Find("AuxUpGem7").GetComponent<Gem>();
		auxUpGemArray[7] = GameObject.Find("AuxUpGem8").GetComponent<Gem>();
		auxUpGemArray[8] = GameObject.Find("AuxUpGem9").GetComponent<Gem>();
		auxUpGemArray[9] = GameObject.Find("AuxUpGem10").GetComponent<Gem>();
		auxUpGemArray[10] = GameObject.Find("AuxUpGem11").GetComponent<Gem>();
		auxUpGemArray[11] = GameObject.Find("AuxUpGem12").GetComponent<Gem>();
		auxUpGemArray[12] = GameObject.Find("AuxUpGem13").GetComponent<Gem>();
		auxUpGemArray[13] = GameObject.Find("AuxUpGem14").GetComponent<Gem>();
		auxUpGemArray[14] = GameObject.Find("AuxUpGem15").GetComponent<Gem>();
		auxUpGemArray[15] = GameObject.Find("AuxUpGem16").GetComponent<Gem>();
		auxUpGemArray[16] = GameObject.Find("AuxUpGem17").GetComponent<Gem>();
		auxUpGemArray[17] = GameObject.Find("AuxUpGem18").GetComponent<Gem>();
		auxUpGemArray[18] = GameObject.Find("AuxUpGem19").GetComponent<Gem>();
		auxUpGemArray[19] = GameObject.Find("AuxUpGem20").GetComponent<Gem>();
		Rect screenSpace = gemArray[3][12].getScreenSpace();
		normalGemWidth = screenSpace.width;
		normalGemHeight = screenSpace.height;
		for (int j = 0; j < 4; j++)
		{
			for (int k = 0; k < 13; k++)
			{
				if (gemArray[j][k] != null)
				{
					gemArray[j][k].GetComponentsInChildren<SpriteRenderer>()[0].color = new Color(255f, 255f, 255f, 0f);
				}
			}
		}
	}

	public static void setGemFrameShadowAlpha(float a)
	{
		gemFrameShadowA = a;
		gemFrameShadowChanged = true;
	}

	/// <summary>
	/// Hands GemLock.NewLock one random board gem among those of value 1 with a base type from 1 to
	/// BaseGemMaxNum that are not locked and not in slideArray. Any exception is logged and written
	/// to MessageText.
	/// </summary>
	public static void NewLock(int timer)
	{
		try
		{
			List<GemPosition> list = new List<GemPosition>();
			for (int i = 0; i < gemArray.Length; i++)
			{
				for (int j = 0; j < gemArray[i].Length; j++)
				{
					Gem gem = gemArray[i][j];
					bool inSlide = false;
					try
					{
						foreach (GemPosition gemPosition in slideArray)
						{
							if (gemPosition.Equals(i, j))
							{
								inSlide = true;
								break;
							}
						}
					}
					catch (Exception)
					{
					}
					if (!inSlide && !GemLock.IsLocked(i, j) && gem != null && gem.Value == 1 && gem.Type >= 1 && gem.Type <= Gem.BaseGemMaxNum)
					{
						list.Add(new GemPosition(i, j));
					}
				}
			}
			if (list.Count > 0)
			{
				int index = Random.Range(0, list.Count);
				GemPosition position = list[index];
				Gem gem = gemArray[position.x][position.y];
				GemLock.NewLock(gem, position, timer);
			}
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
			Debug.Log(ex.StackTrace);
			MessageText.Write(ex.Message);
			MessageText.Write(ex.StackTrace);
		}
	}

	private void Update()
	{
		if (gemFrameShadowChanged)
		{
			// Maps a onto a tent: alpha is 1 for a between 0.25 and 0.75 and falls to 0 at a = 0
			// and a = 1; a = 0.1 gives 2 - 1.6 = 0.4. Below 0.1 the renderer is turned off.
			float shadowAlpha = 2f - Mathf.Abs(gemFrameShadowA - 0.5f) * 4f;
			if (shadowAlpha > 1f)
			{
				shadowAlpha = 1f;
			}
			gemFrameShadow.color = new Color(1f, 1f, 1f, shadowAlpha);
			gemFrameShadow.enabled = shadowAlpha > 0.1f;
			gemFrameShadowChanged = false;
		}
		if (autoSlide)
		{
			// Gems ease linearly from home plus offset back to home, and getHidden's visibility
			// for each new spot is passed to autoScale.
			float progress = (float)(DateTime.Now - autoSlideStart).TotalSeconds / autoSlideTime;
			progress = ((!(progress > 1f)) ? progress : 1f);
			for (int i = 0; i < 13; i++)
			{
				// slideArray is packed, so the first (0, 0) entry ends the line.
				if (slideArray[i].x + slideArray[i].y != 0)
				{
					int y = slideArray[i].y;
					int x = slideArray[i].x;
					gemArray[x][y].virtualPos = new Vector2(positionArray[x][y].x + autoSlideDistanceX * (1f - progress), positionArray[x][y].y + autoSlideDistanceY * (1f - progress));
					gemArray[x][y].autoScale(getHidden(gemArray[x][y].virtualPos.x, gemArray[x][y].virtualPos.y, gemArray[x][y].OrientationUp), autoSlideAxis);
					continue;
				}
				break;
			}
			// The exact comparison works because progress is clamped to 1.
			if (progress == 1.0)
			{
				// Pairs with Drop's Disable. The line's colliders are switched back on; the (0, 0)
				// entries reach the empty slot, and the catch skips them.
				Enable();
				autoSlide = false;
				for (int j = 0; j < 13; j++)
				{
					int y = slideArray[j].y;
					int x = slideArray[j].x;
					try
					{
						gemArray[x][y].pCollider.enabled = true;
					}
					catch (NullReferenceException)
					{
					}
					slideArray[j] = new GemPosition(0, 0);
				}
				// The tutorial step completes once the marked gem sits exactly on the target cell.
				if (tutorialSlideEnable && moovableGem.transform.localPosition == gemArray[arrowMoveTo.y][arrowMoveTo.x].transform.localPosition)
				{
					tutorialSlideEnable = false;
					Stage.Tutorial(TutorialEvent.GEMS_MOVED_TO_POSITION, null);
				}
			}
		}
		updateArrow();
		HelpSystem.Update();
	}

	public static void StopTutorial()
	{
		tutorialSlideEnable = false;
		tutorialClickEnable = false;
		TutorialHand.GetComponent<Animator>().SetBool("clicking", false);
	}

	/// <summary>
	/// Starts a tutorial move from from to to, each given as (column, row). Moves within one row
	/// get axis 1; when column and row change the same way (ties count as the same) the axis is 3,
	/// otherwise 2. The tip sits on the target gem offset by half a gap and a quarter row, nudged
	/// 0.1 by orientation, the same anchor used for the tail and the hand.
	/// </summary>
	public static void setTutorialArrow(GemPosition from, GemPosition to)
	{
		tutorialSlideEnable = true;
		tutorialClickEnable = false;
		arrowMoveTo = to;
		arrowMoveFrom = from;
		arrowMoveAxis = ((from.y != to.y) ? ((from.x >= to.x == from.y >= to.y) ? 3 : 2) : 1);
		moovableGem = gemArray[from.y][from.x];
		arrowToX = gemArray[to.y][to.x].transform.localPosition.x + distanceHorizontal / 2f;
		arrowToY = gemArray[to.y][to.x].transform.localPosition.y + distanceVertical / 4f + ((!gemArray[to.y][to.x].OrientationUp) ? 0.1f : (-0.1f));
		TutorialHand.GetComponent<Animator>().SetBool("clicking", false);
		startShowingArrow = GamePlace.getTime();
	}

	/// <summary>
	/// Shows the clicking hand on the gem at to, given as (column, row), using the arrow's anchor
	/// offset, and restarts its fade-in.
	/// </summary>
	public static void setTutorialHand(GemPosition to)
	{
		tutorialSlideEnable = false;
		tutorialClickEnable = true;
		clickableGem = gemArray[to.y][to.x];
		float x = clickableGem.transform.localPosition.x + distanceHorizontal / 2f;
		float y = clickableGem.transform.localPosition.y + distanceVertical / 4f + ((!clickableGem.OrientationUp) ? 0.1f : (-0.1f));
		TutorialHand.transform.localRotation = default(Quaternion);
		TutorialHand.transform.localPosition = new Vector3(x, y, TutorialHand.transform.localPosition.z);
		TutorialHand.GetComponent<Animator>().SetBool("clicking", true);
		startTutorialHand = GamePlace.getTime();
	}

	/// <summary>
	/// Places the hand at a world position. The left flag is cleared here and set by
	/// setTutorialHandLeft.
	/// </summary>
	public static void setTutorialHand(float x, float y)
	{
		tutorialSlideEnable = false;
		tutorialClickEnable = true;
		TutorialHand.transform.localRotation = default(Quaternion);
		TutorialHand.transform.position = new Vector3(x, y, TutorialHand.transform.position.z);
		TutorialHand.GetComponent<Animator>().SetBool("left", false);
		TutorialHand.GetComponent<Animator>().SetBool("clicking", true);
		startTutorialHand = GamePlace.getTime();
	}

	public static void setTutorialHandLeft(float x, float y)
	{
		tutorialSlideEnable = false;
		tutorialClickEnable = true;
		TutorialHand.transform.localRotation = default(Quaternion);
		TutorialHand.transform.position = new Vector3(x, y, TutorialHand.transform.position.z);
		TutorialHand.GetComponent<Animator>().SetBool("left", true);
		TutorialHand.GetComponent<Animator>().SetBool("clicking", true);
		startTutorialHand = GamePlace.getTime();
	}

	/// <summary>
	/// Shows the arrow while a tutorial or help arrow is active and for 0.5 s after one is
	/// dismissed. A clicking hand fades in at 1.5 alpha per second and is fully shown after about
	/// 0.67 s.
	/// </summary>
	private void updateArrow()
	{
		bool showArrow = tutorialSlideEnable || helpSlideEnable || (GamePlace.getTime() - endShowingArrow).TotalSeconds < 0.5;
		TutorialArrowFor.enabled = showArrow;
		TutorialArrowMiddle.enabled = showArrow;
		TutorialArrowEnd.enabled = showArrow;
		TutorialHandSprite.enabled = tutorialSlideEnable || tutorialClickEnable;
		if (tutorialClickEnable)
		{
			TutorialHandSprite.color = new Color(1f, 1f, 1f, (float)(GamePlace.getTime() - startTutorialHand).TotalSeconds * 1.5f);
		}
		if (!showArrow)
		{
			return;
		}
		if (tutorialSlideEnable)
		{
			arrowFromX = moovableGem.transform.localPosition.x + distanceHorizontal / 2f;
			arrowFromY = moovableGem.transform.localPosition.y + distanceVertical / 4f + ((!moovableGem.OrientationUp) ? 0.1f : (-0.1f));
		}
		float arrowLength = 2f * Mathf.Sqrt(Mathf.Pow(Mathf.Abs(arrowFromX - arrowToX), 2f) + Mathf.Pow(Mathf.Abs(arrowFromY - arrowToY), 2f));
		// Alpha is the smallest of three limits. The first is a fade-out of 1 - 2·seconds since
		// dismissal, replaced by 10 while an arrow is active. The second, arrowLength·1.5 - 0.6,
		// hides arrows of length 0.4 or less. The third is the seconds since the arrow appeared.
		// At 0.2 s after dismissal the first gives 0.6.
		float alpha = Mathf.Min(helpSlideEnable || tutorialSlideEnable ? 10f : (1f - 2f * (float)(GamePlace.getTime() - endShowingArrow).TotalSeconds), Mathf.Min(arrowLength * 1.5f - 0.6f), (float)(GamePlace.getTime() - startShowingArrow).TotalSeconds);
		TutorialArrowFor.color = new Color(1f, 1f, 1f, alpha);
		TutorialArrowMiddle.color = new Color(1f, 1f, 1f, alpha);
		TutorialArrowEnd.color = new Color(1f, 1f, 1f, alpha);
		TutorialHandSprite.color = new Color(1f, 1f, 1f, alpha);
		// pulse swings between 1 and 2 with a period of 2π/6, about 1.05 s.
		float pulse = (3f + (0f - Mathf.Cos((float)GamePlace.getTime().TotalSeconds * 6f))) / 2f;
		TutorialArrow.transform.localPosition = new Vector3(arrowToX, arrowToY, TutorialArrow.transform.localPosition.z);
		TutorialArrowFor.transform.localScale = new Vector3(pulse, pulse, 1f);
		TutorialArrowMiddle.transform.localScale = new Vector3(arrowLength * 10f - 5.2f, pulse, 1f);
		TutorialArrowEnd.transform.localScale = new Vector3(pulse, pulse, 1f);
		TutorialArrowEnd.transform.localPosition = new Vector3(arrowLength, 0f, 0f);
		float z = 0f;
		// Atan only covers -90° to 90°, so 180 is added when the tail is left of the tip: a tail
		// at (0, 0) and a tip at (1, 1) give 45 + 180 = 225. A vertical arrow takes ±90 directly.
		float dx = arrowFromX - arrowToX;
		float dy = arrowFromY - arrowToY;
		// The angle is in degrees; Atan gives radians, and the factor of 180/pi converts them.
		z = ((!(dx != 0f)) ? ((!(arrowFromY > arrowToY)) ? (-90) : 90) : (((arrowFromX > arrowToX) ? 0 : 180) + Mathf.Atan(dy / dx) * 180f / (float)Math.PI));
		TutorialArrow.transform.localRotation = default(Quaternion);
		TutorialArrow.transform.Rotate(new Vector3(0f, 0f, 1f), z);
		// * and % share one precedence and group left to right, so phase is (0.5·seconds) mod 1, a
		// 2 s cycle. ease moves the hand from tail to tip in the first second and back in the
		// next. lift is above 0 only on the way back, peaking at 1/3; phase 0.75 tilts the hand
		// -25° and raises it by 0.67.
		float phase = 0.5f * (float)(GamePlace.getTime() - startShowingArrow).TotalSeconds % 1f;
		float ease = (0f - Mathf.Cos(phase * ((float)Math.PI * 2f))) / 2f + 0.5f;
		float x = ease * arrowToX + (1f - ease) * arrowFromX;
		float y = ease * arrowToY + (1f - ease) * arrowFromY;
		float lift = Mathf.Max(0f, Mathf.Min(0.6f, (0f - Mathf.Sin(phase * ((float)Math.PI * 2f))) / 3f));
		TutorialHand.transform.localRotation = default(Quaternion);
		TutorialHand.transform.Rotate(new Vector3(0f, 0f, 1f), lift * -75f);
		y += lift * 2f;
		TutorialHand.transform.localPosition = new Vector3(x, y, TutorialHand.transform.localPosition.z);
	}

	/// <summary>
	/// Shows a hint arrow for the move in plane, with from and to given as (column, row), without
	/// enabling tutorial sliding, so the tail stays fixed. Both ends take the tutorial anchor plus
	/// a small offset picked by the axis and the orientation of the from cell. Any slide, new gem
	/// or join check hides it again.
	/// </summary>
	public static void setHelpArrow(Move plane)
	{
		helpSlideEnable = true;
		arrowMoveTo = plane.to;
		arrowMoveFrom = plane.from;
		arrowMoveAxis = ((plane.from.y != plane.to.y) ? ((plane.from.x >= plane.to.x == plane.from.y >= plane.to.y) ? 3 : 2) : 1);
		moovableGem = gemArray[plane.from.y][plane.from.x];
		bool up = (plane.from.x + plane.from.y) % 2 == 1;
		Vector3 offset = ((arrowMoveAxis != 2) ? ((arrowMoveAxis != 3) ? (up ? new Vector3(0f, 0.1f, 0f) : new Vector3(0f, -0.1f, 0f)) : (up ? new Vector3(-0.1f, -0.1f, 0f) : new Vector3(0.15f, 0f, 0f))) : (up ? new Vector3(0.015f, -0.15f, 0f) : new Vector3(-0.15f, 0f, 0f)));
		arrowFromX = gemArray[plane.from.y][plane.from.x].transform.localPosition.x + distanceHorizontal / 2f + offset.x;
		arrowFromY = gemArray[plane.from.y][plane.from.x].transform.localPosition.y + distanceVertical / 4f + ((!gemArray[plane.from.y][plane.from.x].OrientationUp) ? 0.1f : (-0.1f)) + offset.y;
		arrowToX = gemArray[plane.to.y][plane.to.x].transform.localPosition.x + distanceHorizontal / 2f + offset.x;
		arrowToY = gemArray[plane.to.y][plane.to.x].transform.localPosition.y + distanceVertical / 4f + ((!gemArray[plane.to.y][plane.to.x].OrientationUp) ? 0.1f : (-0.1f)) + offset.y;
		startShowingArrow = GamePlace.getTime();
	}
}
