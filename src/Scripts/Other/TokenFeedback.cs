/*
 * Flies a token visual from the shop sell point to the matching synergy's token display over three
 * seconds, then destroys itself. When no display matches, it destroys itself at once.
 */
using DG.Tweening;
using UnityEngine;

public class TokenFeedback : MonoBehaviour
{
    private GameObject tokenTarget;

    public void SetTokenTarget(SynergyData _synergy)
    {
        int tokenIndex = ShopTokenPanel.Instance.FindTokenDisplayIndex(_synergy);

        if (tokenIndex != -1)
        {
            tokenTarget = ShopTokenPanel.Instance.GetTokenDisplayInIndex(tokenIndex);
        }

        if (tokenTarget == null)
        {
            Destroy(gameObject);
            return;
        }

        transform.parent = ShopSellPoint.Instance.transform;
        transform.localScale = ShopSellPoint.Instance.transform.localScale;
        MoveToToken();
    }

    private void OnDestroy()
    {
        // Kills the move tween so it does not keep driving a destroyed transform.
        transform.DOKill();
    }

    public void MoveToToken()
    {
        if (tokenTarget == null) return;

        transform.DOMove(tokenTarget.transform.TransformPoint(tokenTarget.GetComponent<ShopTokenDisplay>().GetPivot().position), 3f).OnComplete(() => Destroy(gameObject));
    }
}
