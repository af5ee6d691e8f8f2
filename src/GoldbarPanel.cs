/*
 * Animates a gold bar filling toward the price of the next loot box, and enables the loot button
 * once the bar reaches that price. Show picks either the goldbar view or a typed no-loot message.
 * In the goldbar view, the bar first snaps to the saved amount and the panel tweens in. When the
 * tween completes, coins are withdrawn from the bank to top up the bar, which then slides to its
 * new fill while Update shakes the background and a sound loop plays. Clicking the enabled loot
 * button fires OnLootbuttonClicked and empties the bar.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GoldbarPanel : MonoBehaviour {

    [SerializeField]
    private LeanTweenType _easeType = LeanTweenType.linear;

    [SerializeField]
    private float _animationDelay = 0.5f;

    [Header("Loot available")]

    [SerializeField]
    private GameObject _lootAvailableContainer;

    [SerializeField]
    private Image _goldbarImage;

    [SerializeField]
    private float _maxMoveDuration;

    [SerializeField]
    private MenuTweener _menuTweener;

    [SerializeField]
    private GoldbarLootConfig _goldbarLootConfig;

    [SerializeField]
    private LootboxButton _lootButton;

    [SerializeField]
    private ParticleSystem _particleSystem;

    [SerializeField]
    private GameObject _goldBarBackground;

    [Header("Gold Bar Audio Loop")]
    [DarkTonic.MasterAudio.SoundGroup]
    public string _goldBarLoop;

    public System.Action<float> OnCountdown;
    public System.Action OnComplete;
    public System.Action OnLootbuttonClicked;


    [Header("No loot")]

    [SerializeField]
    private GameObject _noLootContainer;

    [SerializeField]
    private UITextTypeWriter _noLootTypeWriter;

    /// <summary>
    /// Price, bank amount and goldbar amount are stored by ShowGoldbarView and read by
    /// TweenInPanelComplete. They stay at -1 until a goldbar view is shown.
    /// </summary>
    private int _currentPrice = -1;

    private int _currentBankAmount = -1;

    private int _currentGoldbarAmount = -1;

    /// <summary>
    /// True only when the withdrawal fills the bar exactly to the price; it decides the loot
    /// button's state after the move.
    /// </summary>
    private bool _barFull = false;

    private Vector2 _shake;

    void Start() {
        _lootButton.OnClick += HandleLootClick;
    }

    /// <summary>
    /// While the bar's move tween runs, the background jumps vertically by a random offset each
    /// frame.
    /// </summary>
    void Update() {
        if ( LeanTween.isTweening(_goldbarImage.rectTransform) ) {
            ShakeBar();
        }
    }


    void ShakeBar() {
        // Keeps the current x and picks a new y in the range -5 to 5.
        _shake = new Vector2(_goldBarBackground.transform.localPosition.x, Random.Range(-5f, 5f));
        _goldBarBackground.transform.localPosition = _shake;
    }

    private void HandleLootClick(bool pButtonEnabled) {
        if ( !pButtonEnabled ) {
            return;
        }
        if ( OnLootbuttonClicked != null ) {
            OnLootbuttonClicked();
        }
        _lootButton.SetEnabled(false);
        // Snaps the bar to empty, since 0 of 100 gives zero fill whatever the price.
        SnapTo(0,100);
    }



    public void Show(int pCurrentGoldbarAmount, int pCurrentBankAmount, int pCurrentGoldLevel, bool pLootAvailable) {
        if ( pLootAvailable ) {
            ShowGoldbarView(pCurrentGoldbarAmount, pCurrentBankAmount, pCurrentGoldLevel);
        } else {
            ShowNoLootView();
        }
    }

    private void ShowGoldbarView(int pCurrentGoldbarAmount, int pCurrentBankAmount, int pCurrentGoldLevel) {
        _lootAvailableContainer.SetActive(true);
        // The button stays off until the fill animation ends.
        _lootButton.SetEnabled(false);

        _currentPrice = _goldbarLootConfig.GetPrice(pCurrentGoldLevel);

        SnapTo( pCurrentGoldbarAmount, _currentPrice);

        _menuTweener.TweenIn(TweenInPanelComplete);

        _currentBankAmount = pCurrentBankAmount;
        _currentGoldbarAmount = pCurrentGoldbarAmount;
    }

    private void ShowNoLootView() {
        _noLootContainer.SetActive(true);
        _menuTweener.TweenIn();

        _noLootTypeWriter.TypeText(I2.Loc.ScriptLocalization.Get("gameover.noloot"));
    }


    private void TweenInPanelComplete() {
        // Example: with price 100, bar 30 and bank 50, the withdrawal is min(70, 50) = 50 and the
        // total is 80, so the bar is not full. With bank 90, the withdrawal is 70 and the total is
        // 100, so the bar is full.
        int WithdrawAmount = GetWithdrawAmount(_currentPrice,_currentBankAmount,_currentGoldbarAmount);

        int Total = _currentGoldbarAmount+WithdrawAmount;

        _barFull = Total == _currentPrice;

        StartCoroutine( AnimateTo(_currentGoldbarAmount,Total,_currentPrice));
    }

    private void SnapTo(int pCurrent, int pTotal) {
        _goldbarImage.rectTransform.anchoredPosition = GetGoldPosition(pCurrent,pTotal);
    }

    internal void Hide() {
        _menuTweener.SnapOut();
        _lootAvailableContainer.SetActive(false);
        _noLootContainer.SetActive(false);
    }

    private IEnumerator AnimateTo(int pCurrent, int pTo, int pTotal) {
        // Duration is proportional to the fraction of the bar moved. Going from 30 to 80 of 100
        // with _maxMoveDuration 2 takes 0.5 * 2 = 1s, and OnCountdown receives that value.
        float duration = (float)(pTo-pCurrent)/(float)pTotal*_maxMoveDuration;

        Vector2 pos = GetGoldPosition(pTo,pTotal);

        yield return new WaitForSeconds(_animationDelay);

        if ( OnCountdown != null ) {
            OnCountdown(duration);
        }
        LeanTween.move(_goldbarImage.rectTransform, pos, duration).setEase(_easeType).setOnComplete(HandleAnimationComplete);
        // The loop sound is stopped in HandleAnimationComplete when the move ends.
        DarkTonic.MasterAudio.MasterAudio.PlaySound(_goldBarLoop);
        
    }

    void HandleAnimationComplete() {
        UpdateLootButton();
        _particleSystem.Play();
        DarkTonic.MasterAudio.MasterAudio.StopAllOfSound(_goldBarLoop);
    }

    private void UpdateLootButton() {
        _lootButton.SetEnabled(_barFull);
    }

    /// <summary>
    /// Shifts the bar left by the unfilled part of its width. For example, a width of 200 at 30 of
    /// 100 gives -(200 - 60) = -140, so a full bar sits at x 0 and an empty one at -width.
    /// </summary>
    Vector2 GetGoldPosition(int pCurrent, int pTotal) {
        float width = _goldbarImage.rectTransform.sizeDelta.x;
        float percentage = (float)pCurrent/(float)pTotal;
        float moveAmount = width-width*percentage;
        return new Vector2(-moveAmount, _goldbarImage.transform.localPosition.y);
    }

    /// <summary>
    /// Takes from the bank only what the bar still needs, capped by the bank balance.
    /// </summary>
    public static int GetWithdrawAmount(int pTotalPrice, int pCurrentBankAmount, int pCurrentLootAmount) {
        int NeededAmount = pTotalPrice-pCurrentLootAmount;
        return Mathf.Min(NeededAmount, pCurrentBankAmount);
    }
}
