/*
 * Links gamepad navigation between hero cells laid out in rows. The list is reversed to match the
 * on-screen order; each cell gets left and right neighbours, and up or down links a divisor apart,
 * with the row ends wrapping and a separate downSelectable below the group.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Events;


public class ShopSellerHeroesOrderSellector : MonoBehaviour
{
   [SerializeField]
   private Selectable downSelectable;

   public void ConnectHeroSelectables(List<ShopHero> heroes, float split)
   {
      if (heroes.IsEmpty()) { return; }
      // Reversed because OrderHeroPool's SetAsFirstSibling leaves the cells in reverse order.
      List<ShopHero> _newHeroArray = Enumerable.Reverse(heroes).ToList();
      // Float division, rounded up. Example: 5 heroes, split 2 gives 3, so cell 1's down is cell 4
      // and cell 4's up is cell 1.
      int _divisor = Mathf.CeilToInt(_newHeroArray.Count/split);
      // On the first pass _left is _first, so it links to itself; later steps overwrite that.
      Selectable _first = _newHeroArray[0].GetComponent<Selectable>();
      Selectable _left = _first;
      for(int _i = 0; _i < _newHeroArray.Count; _i++)
      {
         Selectable _right = _newHeroArray[_i].GetComponent<Selectable>();
         Navigation _leftNav = _left.navigation;
         _leftNav.selectOnRight = _right;
         _left.navigation = _leftNav;
         Navigation _rightNav = _right.navigation;
         _rightNav.selectOnLeft = _left;
         // Cells with no cell a divisor below them move down to downSelectable.
         _rightNav.selectOnDown = (_i + _divisor < _newHeroArray.Count) ?
                                    _newHeroArray[_i + _divisor].GetComponent<Selectable>() :
                                    downSelectable;
         _rightNav.selectOnUp = (_i - _divisor > -1) ?
                                    _newHeroArray[_i - _divisor].GetComponent<Selectable>() :
                                    null;
         _right.navigation = _rightNav;
         _left = _right;
      }

      // Wraps the ends: the last cell's right goes to the first, the first's left goes to the
      // last, and the first's up and the last's down go to downSelectable.
      Selectable _last = _newHeroArray.Last().GetComponent<Selectable>();
      Navigation _temp = _last.navigation;
      _temp.selectOnRight = _first;
      _temp.selectOnDown = downSelectable;
      _last.navigation = _temp;
      _temp = _first.navigation;
      _temp.selectOnLeft = _last;
      _temp.selectOnUp = downSelectable;
      _first.navigation = _temp;
      _temp = downSelectable.navigation;
      _temp.selectOnUp = _last;
      downSelectable.navigation = _temp;
   }
}
