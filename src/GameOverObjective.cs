/*
 * Shows one objective entry, in which the block's icon and an "x" amount label pop in from zero
 * scale with an overshooting ease.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverObjective : MonoBehaviour {

    [SerializeField]
    private Image _icon;

    [SerializeField]
    private Text _amountText;

    [SerializeField]
    private float _scaleTime = 0.2f;


    public void ShowObjective(Block pBlock, int pAmount) {
        _icon.transform.localScale = Vector3.zero;
        _amountText.transform.localScale = Vector3.zero;

        // A missing icon is only logged, and the null sprite is still assigned.
        if ( pBlock.Icon == null ) {
            Debug.LogError("Missing icon from "+pBlock.name);
        }
        _icon.sprite = pBlock.Icon;
        _amountText.text = "x"+pAmount.ToString();
        LeanTween.scale( _icon.gameObject, Vector3.one, _scaleTime).setEase(LeanTweenType.easeOutBack);
        // The label starts half of _scaleTime after the icon, so with 0.2s it begins 0.1s later.
        LeanTween.scale( _amountText.gameObject, Vector3.one, _scaleTime).setEase(LeanTweenType.easeOutBack).setDelay( _scaleTime*0.5f);
    }

}
