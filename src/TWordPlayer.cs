/*
 * Runs a direction-matching round. It lays out sprites on seven concentric arcs above and below
 * the screen centre, rings one at random, and scores when the player's input matches that sprite's
 * direction. CreatePointObject gives each on-screen sprite the next mRandomArray entry, whose Type
 * picks the sprite and, taken modulo 4, the direction (0 left, 1 up, 2 right, 3 down). Update and
 * the Move overrides compare input to that direction; a match calls nextWord, which swaps the
 * answered sprite, draws an unused index and moves the ring, rebuilding the board once all are
 * drawn.
 */
using System.Collections;
using System.Collections.Generic;
using script.utils;
using script.tongshi;
using UnityEngine;
using static UnityEngine.EventSystems.EventTrigger;

public class TWordPlayer : RootPlayer
{
    // 圆弧设置
    [Header("圆弧设置")]
    public Sprite pointSprite;
    public GameObject leftCircleGameObject;
    public GameObject rightCircleGameObject;
    /// <summary>
    /// Used only by the editor gizmo and GetAllPoints; the play board uses the fixed radius tables
    /// in CreateVisualPoints.
    /// </summary>
    public float radius = 3f;
    public float startAngle = 45f;
    public float endAngle = 135f;
    /// <summary>
    /// Points per arc, spread evenly from startAngle to endAngle inclusive; with 45, 135 and 10
    /// points the step is 10°.
    /// </summary>
    public int pointsCount = 10;

    [Header("显示设置")]
    public Color centerColor = Color.red;
    public Color arcPointsColor = Color.blue;
    public float centerSize = 0.3f;
    public float pointSize = 0.2f;
    /// <summary>
    /// Created sprite objects in creation order; an index here refers to the same item as that
    /// index in mRandomArray.
    /// </summary>
    readonly List<GameObject> gameDataList = new();

    public Sprite sprite0;
    public Sprite sprite1;
    public Sprite sprite2;
    public Sprite sprite3;
    public Sprite sprite4;
    public Sprite sprite5;
    public Sprite sprite6;
    public Sprite sprite7;

    private float leftMoveDistance = 0.2f;
    private float leftMoveSpeed = 0.02f;
    private bool movingLeft = true;
    private int mLastChange = -1;
    /// <summary>
    /// Indices not yet drawn on this board; nextWord removes one per call and rebuilds the board
    /// when none are left.
    /// </summary>
    readonly List<int> randomIndexList = new();
    /// <summary>
    /// -1 means nothing is ringed yet, as on the first nextWord call from Start or right after
    /// newGame.
    /// </summary>
    int currentIndex = -1;

    /// <summary>
    /// Number of sprites created on the current board; newGame resets it to 0.
    /// </summary>
    int itemCount = 0;

    List<LinkGameDataItem> mRandomArray;

    Vector3 leftStartPos;
    private bool mDelay;

    /// <summary>
    /// Gizmos show the arc around rightCircleGameObject only in the editor, outside play mode.
    /// </summary>
    private void OnDrawGizmos()
    {
        // 绘制中心点
        if (!Application.isPlaying)
        {
            DrawVisualization();
        }
    }

    public override void Awake()
    {
        base.Awake();

        // The sequence is sized to pointsCount * 7 * 2, one entry per possible slot on the seven
        // radii of both sides; CreatePointObject indexes it by itemCount, so it must hold at least
        // as many entries as points that land on screen.
        mRandomArray = script.utils.Utils.GenerateSequence(pointsCount * 7 * 2, 4);
    }
    public override void OnEnable()
    {
        base.OnEnable();
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();

        // 创建可视化对象
        CreateVisualPoints();

        // Needs at least one point created on screen, or indexing gameDataList[0] throws.
        leftStartPos = gameDataList[0].transform.position;

        // The ?. skips the music when no AudioManager instance is set.
        AudioManager.Instance?.PlayMusic(AudioManager.ANIM_BKG);

        nextWord();

        initTimeAndScoreText();
        initTopButton(1, false);
    }

    /// <summary>
    /// Needs Camera.main; the screen midpoint converted to world space is the shared centre of
    /// every arc on the board.
    /// </summary>
    Vector2 GetScreenCenter()
    {
        Vector3 screenPos = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

        return Camera.main.ScreenToWorldPoint(screenPos);
    }

    /// <summary>
    /// A negative tmpRadius reflects the point through the centre: angle 90° with radius -2 gives
    /// (cx, cy - 2), which is how the lower arcs are made.
    /// </summary>
    Vector2 CalculateArcPoint(Vector2 center, float angleDeg, float tmpRadius)
    {
        float angleRad = angleDeg * Mathf.Deg2Rad;

        float x = center.x + tmpRadius * Mathf.Cos(angleRad);
        float y = center.y + tmpRadius * Mathf.Sin(angleRad);

        return new Vector2(x, y);
    }

    /// <summary>
    /// Same formula using the radius field, for the gizmo and GetAllPoints.
    /// </summary>
    Vector2 CalculateArcPoint(Vector2 center, float angleDeg)
    {
        float angleRad = angleDeg * Mathf.Deg2Rad;

        float x = center.x + radius * Mathf.Cos(angleRad);
        float y = center.y + radius * Mathf.Sin(angleRad);

        return new Vector2(x, y);
    }
    void DrawVisualization()
    {
        Vector2 arcCenter = rightCircleGameObject.transform.position;

        // 绘制圆心点
        Gizmos.color = centerColor;
        Gizmos.DrawWireSphere(arcCenter, centerSize);

        Gizmos.color = arcPointsColor;

        // 绘制圆弧点
        float angleStep = (endAngle - startAngle) / (pointsCount - 1);

        for (int i = 0; i < pointsCount; i++)
        {
            float angle = startAngle + i * angleStep;
            Vector2 arcPoint = CalculateArcPoint(arcCenter, angle);

            // 绘制圆弧点
            Gizmos.DrawWireSphere(arcPoint, pointSize);

            // 绘制到中心点的连线
            Gizmos.DrawLine(arcCenter, arcPoint);

            // 绘制相邻圆弧点之间的连线
            if (i > 0)
            {
                // Recomputes the previous point rather than keeping it, so each chord joins point
                // i-1 to point i.
                Vector2 prePoint = CalculateArcPoint(arcCenter, startAngle + (i - 1) * angleStep);
                Gizmos.DrawLine(prePoint, arcPoint);
            }
        }
    }

    /// <summary>
    /// Builds up to 7 × pointsCount × 2 sprites: one pass over the radii with positive radius for
    /// the upper arcs, then one with negated radius for the lower arcs. Outer radii use larger
    /// scales, so sprites shrink toward the centre.
    /// </summary>
    void CreateVisualPoints()
    {
        Vector2 screenCenter = GetScreenCenter();

        float angleStep = (endAngle - startAngle) / (pointsCount - 1);
        float[] radiusArr;
        float[] scaleArr;

        // isMobile selects tighter radii; the scale table is the same on both.
        if (isMobile)
        {
            radiusArr = new float[] { 6.2f, 5f, 4f, 3.32f, 2.82f, 2.3f, 1.9f };
            scaleArr = new float[] { 0.048f, 0.038f, 0.03f, 0.02f, 0.016f, 0.012f, 0.010f };
        }
        else
        {
            radiusArr = new float[] { 6.82f, 5.42f, 4.32f, 3.52f, 2.82f, 2.2f, 1.8f };
            scaleArr = new float[] { 0.048f, 0.038f, 0.03f, 0.02f, 0.016f, 0.012f, 0.010f };
        }

        // 圆弧点
        for (int itemRadius = 0; itemRadius < radiusArr.Length; itemRadius++)
        {


            // With 45° to 135° this pass covers the top quarter-circle; CreatePointObject drops
            // any point outside the screen.
            for (int i = 0; i < pointsCount; i++)
            {
                float angle = startAngle + i * angleStep;
                Vector2 arcPoint = CalculateArcPoint(screenCenter, angle, radiusArr[itemRadius]);

                // 创建圆弧点对象
                CreatePointObject(arcPoint, $"ArcPoint_{i}", arcPointsColor, pointSize, rightCircleGameObject.transform, scaleArr[itemRadius]);

            }
        }

        angleStep = (endAngle - startAngle) / (pointsCount - 1);

        // 圆弧点
        for (int itemRadius = 0; itemRadius < radiusArr.Length; itemRadius++)
        {


            for (int i = 0; i < pointsCount; i++)
            {
                float angle = startAngle + i * angleStep;
                // Negating the radius mirrors each point through the centre, so 45° to 135° lands
                // on the bottom arc between 225° and 315°.
                Vector2 arcPoint = CalculateArcPoint(screenCenter, angle, -radiusArr[itemRadius]);

                // 创建圆弧点对象
                CreatePointObject(arcPoint, $"ArcPoint_{i}", arcPointsColor, pointSize, rightCircleGameObject.transform, scaleArr[itemRadius]);

            }
        }
    }

    void CreatePointObject(Vector2 position, string name, Color color, float size, Transform parent, float scale)
    {
        // WorldToScreenPoint returns pixels with depth in z; a point is kept only if it is in
        // front of the camera and inside 0..Screen.width by 0..Screen.height.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(position);

        bool isInRange = screenPos.z > 0 &&
                         screenPos.x >= 0 &&
                         screenPos.x <= Screen.width &&
                         screenPos.y >= 0 &&
                         screenPos.y <= Screen.height;
        // Off-screen points are skipped without consuming a sequence entry, so sequence index and
        // list index stay aligned for created points.
        if (!isInRange)
        {
            return;
        }

        GameObject pointObj = new GameObject($"Sprite_{0}_{1}");

        // Sprites become children of this player's transform, so destroying the player removes
        // them too.
        pointObj.transform.parent = transform;

        pointObj.transform.position = position;



        SpriteRenderer spriteRenderer = pointObj.AddComponent<SpriteRenderer>();
        // itemCount is the shared cursor into mRandomArray and gameDataList; every created object
        // takes the next entry, so currentIndex later refers to both.
        mRandomArray[itemCount].scale = scale;

        // Types 0 to 7 map straight to sprite0 to sprite7 here; nextWord later swaps each one to
        // its alternate set.
        switch (mRandomArray[itemCount].Type)
        {
            case 0:
                spriteRenderer.sprite = sprite0;
                break;
            case 1:
                spriteRenderer.sprite = sprite1;
                break;
            case 2:
                spriteRenderer.sprite = sprite2;
                break;
            case 3:
                spriteRenderer.sprite = sprite3;
                break;

            case 4:
                spriteRenderer.sprite = sprite4;
                break;
            case 5:
                spriteRenderer.sprite = sprite5;
                break;
            case 6:
                spriteRenderer.sprite = sprite6;
                break;
            case 7:
                spriteRenderer.sprite = sprite7;
                break;
        }

        spriteRenderer.sortingOrder = 10;  // 确保在背景之上
        // 设置大小（相对于中心点大小）
        pointObj.transform.localScale = new Vector3(scale, scale, 1);

        gameDataList.Add(pointObj);

        // Each created point's index is drawn once per round; when the list empties, nextWord
        // starts a new game.
        randomIndexList.Add(itemCount);

        itemCount++;

    }

    // 获取当前生成的所有点的位置
    public Vector2[] GetAllPoints()
    {
        Vector2 center = GetScreenCenter();
        // Index 0 holds the centre and 1..pointsCount hold arc points at the radius field, so 10
        // points give 11 entries.
        Vector2[] allPoints = new Vector2[pointsCount + 1];
        allPoints[0] = center;

        float angleStep = (endAngle - startAngle) / (pointsCount - 1);
        for (int i = 0; i < pointsCount; i++)
        {
            float angle = startAngle + i * angleStep;
            allPoints[i + 1] = CalculateArcPoint(center, angle);
        }

        return allPoints;
    }

    /// <summary>
    /// Last Move value read from inputControl; each axis is tested against exactly ±1.
    /// </summary>
    public Vector2 vector2;
    // Update is called once per frame
    public override void Update()
    {
        base.Update();
        // Input is ignored while animationRunning is set; it clears 1.5 seconds after a success
        // or a miss.
        if (!animationRunning)
        {
            if (inputControl != null)
            {
                // Mathf.Approximately matches only full deflection, so a diagonal such as (0.71,
                // 0.71) triggers none of the four checks.
                vector2 = inputControl.Player.Move.ReadValue<Vector2>();
            }
            //键盘判断
            if (Mathf.Approximately(vector2.x, 1))
            {
                // Right matches direction 2; left is 0, up 1 and down 3, the same mapping the Move
                // overrides use.
                if (mRandomArray[currentIndex].Type % 4 == 2)
                {
                    nextWord();
                }
                else
                {
                    playFailedAudio();
                }
            }

            if (Mathf.Approximately(vector2.x, -1))
            {
                if (mRandomArray[currentIndex].Type % 4 == 0)
                {
                    nextWord();
                }
                else
                {
                    playFailedAudio();
                }
            }

            if (Mathf.Approximately(vector2.y, 1))
            {
                if (mRandomArray[currentIndex].Type % 4 == 1)
                {
                    nextWord();
                }
                else
                {
                    playFailedAudio();
                }
            }


            if (Mathf.Approximately(vector2.y, -1))
            {
                if (mRandomArray[currentIndex].Type % 4 == 3)
                {
                    nextWord();
                }
                else
                {
                    playFailedAudio();
                }
            }
        }
    }

    //左
    public override void MoveLeft()
    {
        Debug.Log(mRandomArray[currentIndex].Type % 4 + "\tjohndoe");
        // Type % 4 gives the direction, so types 0 and 4 both answer left.
        if (mRandomArray[currentIndex].Type % 4 == 0)
        {
            // Shows the current score; nextWord then adds the point for the answered item and
            // shows it again.
            updateScore();
            nextWord();
        }
        else
        {
            playFailedAudio();
        }
    }

    //右
    public override void MoveRight()
    {
        if (mRandomArray[currentIndex].Type % 4 == 2)
        {
            updateScore();
            nextWord();
        }
        else
        {
            playFailedAudio();
        }
    }

    public override void MoveUp()
    {
        if (mRandomArray[currentIndex].Type % 4 == 1)
        {
            updateScore();
            nextWord();
        }
        else
        {
            playFailedAudio();
        }
    }

    public override void MoveDown()
    {
        if (mRandomArray[currentIndex].Type % 4 == 3)
        {
            updateScore();
            nextWord();
        }
        else
        {
            playFailedAudio();
        }
    }

    /// <summary>
    /// True while a success or failure is settling; DelayedCoroutine clears it 1.5 seconds later.
    /// </summary>
    bool animationRunning;

    /// <summary>
    /// A failure while animationRunning is set plays no sound and starts no new delay.
    /// </summary>
    void playFailedAudio()
    {
        if (!animationRunning)
        {
            base.playFailedAudio();
            animationRunning = true;
            StartCoroutine(DelayedCoroutine(1.5f));
        }

    }

    /// <summary>
    /// The delay uses scaled time, so a PauseManager pause holds the lockout.
    /// </summary>
    IEnumerator DelayedCoroutine(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        animationRunning = false;
    }

    /// <summary>
    /// Order matters: the point and success sound go to the item just answered, the board is
    /// rebuilt if exhausted, the answered sprite is swapped, and only then is a new item drawn and
    /// ringed.
    /// </summary>
    void nextWord()
    {
        startCountTimer();

        animationRunning = true;

        // Skipped on the first call from Start, when nothing has been answered yet.
        if (currentIndex != -1)
        {
            score++;
            playSuccessAudio(true);
        }

        // When every index has been used the board is rebuilt, then an item on it is picked.
        if (randomIndexList.Count == 0)
        {
            newGame();
        }
        {
            // After a rebuild currentIndex is -1, so there is no old sprite to swap; its object is
            // already queued for destruction.
            if (currentIndex != -1)
            {
                SpriteRenderer spriteRenderer = gameDataList[currentIndex].GetComponent<SpriteRenderer>();

                if (spriteRenderer != null)
                {
                    // Swaps the answered sprite to the other set of the same direction: types 4 to
                    // 7 show sprite0 to sprite3 and types 0 to 3 show sprite4 to sprite7. For
                    // example, Type 6 starts as sprite6 and becomes sprite2 once answered.
                    switch (mRandomArray[currentIndex].Type) // 获取类型
                    {
                        // 对4取模余0的情况
                        case int n when (n >= 4 && n % 4 == 0):
                            spriteRenderer.sprite = sprite0;
                            break;
                        case int n when (n >= 4 && n % 4 == 1):
                            spriteRenderer.sprite = sprite1;
                            break;
                        case int n when (n >= 4 && n % 4 == 2):
                            spriteRenderer.sprite = sprite2;
                            break;
                        case int n when (n >= 4 && n % 4 == 3):
                            spriteRenderer.sprite = sprite3;
                            break;
                        case 0:
                            spriteRenderer.sprite = sprite4;
                            break;
                        case 1:
                            spriteRenderer.sprite = sprite5;
                            break;
                        case 2:
                            spriteRenderer.sprite = sprite6;
                            break;
                        case 3:
                            spriteRenderer.sprite = sprite7;
                            break;
                    }
                }
            }

            // The int overload of Random.Range excludes the upper bound, so any remaining position
            // can be drawn; removing it means each index is ringed once per board.
            int randomPosition = UnityEngine.Random.Range(0, randomIndexList.Count);
            currentIndex = randomIndexList[randomPosition];

            randomIndexList.RemoveAt(randomPosition);

            // Indices come from created objects only, so each is in gameDataList.
            Select(gameDataList[currentIndex]);

            updateScore();

        }

        // Clears the animationRunning set above after 1.5 seconds, blocking keyboard input and
        // failure sounds until then.
        StartCoroutine(DelayedCoroutine(1.5f));
    }


    void updateScore()
    {
        if (mScoreText != null)
        {
            mScoreText.text = score.ToString();
        }
    }

    /// <summary>
    /// CancelInvoke stops every pending Invoke call on this component.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        // 取消 MyDelayedFunction 的所有实例
        CancelInvoke();
    }

    void MyDelayedFunction()
    {
        mDelay = false;
    }

    /// <summary>
    /// Rebuilds from scratch: the cursor and lists are reset, a fresh sequence is generated, old
    /// sprites are destroyed, and new ones are laid out.
    /// </summary>
    void newGame()
    {
        Debug.Log("00000000000000000000000000");


        itemCount = 0;

        // Nothing on the new board is current yet; nextWord picks and rings one.
        currentIndex = -1;

        // 清空 randomIndexList
        randomIndexList.Clear();

        // 获取最新的随机数组
        mRandomArray = script.utils.Utils.GenerateSequence(pointsCount * 7 * 2, 4);


        // 销毁所有生成的GameObject
        foreach (GameObject go in gameDataList)
        {
            // Destroy takes effect at the end of the frame, so the ring under the old selected
            // sprite still exists when nextWord's Select moves it onto the new board in the same
            // call.
            Destroy(go);
        }

        // 清空 gameDataList
        gameDataList.Clear();

        // 重新生成
        CreateVisualPoints();

        leftStartPos = gameDataList[0].transform.position;
    }

    public GameObject circleGameObject;

    /// <summary>
    /// Moves the single shared ring onto go and sizes it to the sprite, so only one item carries it
    /// at a time.
    /// </summary>
    public void Select(GameObject go)
    {
        // 获取相关组件
        Color lineColor = Color.white;
        float lineWidth = 1.5f;

        // Passing false keeps local values, so the ring sits at the sprite's centre and inherits
        // its scale.
        circleGameObject.transform.SetParent(go.transform, false);
        // 设置圆圈相对位置为零，使其与父物体中心对齐
        circleGameObject.transform.localPosition = Vector3.zero;

        SmoothCircle circle = circleGameObject.GetComponent<SmoothCircle>();
        circle.lineColor = lineColor;
        circle.lineWidth = lineWidth;

        SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
        if (renderer != null)
        {

            // 获取精灵的世界空间边界
            var spriteBounds = renderer.bounds;

            // 获取精灵对象的世界缩放（包括所有父级缩放）
            Vector3 worldScale = go.transform.lossyScale;

            // 计算精灵的世界空间半径（取宽和高的最大值的一半）
            float spriteWorldRadius = Mathf.Max(spriteBounds.extents.x, spriteBounds.extents.y);

            float adjustedWorldScale = Mathf.Max(worldScale.x, worldScale.y);
            // Dividing world half-extent by world scale gives the size in the sprite's local
            // units, where the ring now lives: extent 0.24 at scale 0.048 gives 5, so the radius
            // is 5 × 1.45 + 0.75 = 8.
            float uniformScale = spriteWorldRadius / adjustedWorldScale;
            // 确保uniformScale的值不小于0.1
            uniformScale = Mathf.Max(uniformScale, 0.1f);

            //设置圆环大小
            circle.radius = uniformScale * 1.45f + lineWidth * 0.5f;

            circle.CreateCircle();
        }
    }
}
