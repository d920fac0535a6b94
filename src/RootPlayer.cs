using UnityEngine;
using UnityEngine.UI;

namespace script.tongshi
{
    /// <summary>
    /// Base of the training players: keyboard input, score and time texts, the round's countdown,
    /// the top bar and the answer sounds.
    /// </summary>
    public abstract class RootPlayer : MonoBehaviour
    {
        public Text mScoreText;
        public Text mTimeText;
        //时间到时显示的对话框
        public GameObject mDialog;
        public GameObject[] mTopButtons;

        protected bool isMobile = Application.isMobilePlatform;
        protected InputControl inputControl;
        //答对的数量
        protected int score;

        float remainingTime;
        bool timerStarted;

        public virtual void Awake()
        {
            inputControl = new InputControl();
        }

        public virtual void OnEnable()
        {
            inputControl.Enable();
        }

        public virtual void OnDisable()
        {
            inputControl.Disable();
        }

        public virtual void Start()
        {
        }

        public virtual void Update()
        {
            // Scaled time, so a pause freezes the countdown.
            if (!timerStarted || remainingTime <= 0)
            {
                return;
            }
            remainingTime -= Time.deltaTime;
            if (remainingTime <= 0)
            {
                remainingTime = 0;
                PauseManager.Instance?.pause();
                mDialog.SetActive(true);
            }
            showTime();
        }

        public virtual void OnDestroy()
        {
        }

        public abstract void MoveLeft();

        public abstract void MoveRight();

        public abstract void MoveUp();

        public abstract void MoveDown();

        protected void playSuccessAudio(bool isRight)
        {
            AudioManager.Instance?.PlayEffect(isRight ? AudioManager.SUCCESS : AudioManager.FAILED);
        }

        protected void playFailedAudio()
        {
            AudioManager.Instance?.PlayEffect(AudioManager.FAILED);
        }

        // Sets the clock to the saved round length; it waits for startCountTimer.
        protected void initTimeAndScoreText()
        {
            GameData data = DataManager.Instance?.LoadGame() ?? new GameData();
            remainingTime = data.time * 60;
            timerStarted = false;
            mScoreText.text = score.ToString();
            showTime();
        }

        // Only the first call of a round starts the countdown.
        protected void startCountTimer()
        {
            timerStarted = true;
        }

        // Shows the first count top buttons and starts the round paused or running.
        protected void initTopButton(int count, bool paused)
        {
            for (int i = 0; i < mTopButtons.Length; i++)
            {
                mTopButtons[i].SetActive(i < count);
            }
            if (paused)
            {
                PauseManager.Instance?.pause();
            }
            else
            {
                PauseManager.Instance?.resume();
            }
        }

        void showTime()
        {
            int seconds = Mathf.CeilToInt(remainingTime);
            mTimeText.text = $"{seconds / 60:00}:{seconds % 60:00}";
        }
    }
}
