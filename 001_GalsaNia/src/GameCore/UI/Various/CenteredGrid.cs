/*
 * Grid layout that, with a fixed column count, shifts the partial last row so its cells are
 * centred. Full grids keep the base layout.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.UI.Various
{
    public class CenteredGrid : GridLayoutGroup
    {
        public override void CalculateLayoutInputVertical()
        {
            base.CalculateLayoutInputVertical();
            
        }

        public override void SetLayoutVertical()
        {
            base.SetLayoutVertical();
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                // Example: 7 children and 3 columns give 2 full rows and 6 boxes outside the last
                // row.
                var fullRowCount = transform.childCount/m_ConstraintCount;
                var boxesNotInLastRow = fullRowCount*m_ConstraintCount;
                //if number of child is cleanly divisible by m_ConstraintCounte
                if (boxesNotInLastRow == transform.childCount) return;
                // freeBoxes is one less than the number of cells in the last row. With 8 children
                // in 3 columns the last row has 2 cells and freeBoxes is 1, so with w = cell +
                // spacing the x positions are -w/2 and +w/2, centred on zero.
                var freeBoxes = transform.childCount - boxesNotInLastRow - 1;
                var totalOffset = m_CellSize*freeBoxes + m_Spacing*freeBoxes;
                var j = boxesNotInLastRow;
                for (var i = 0; j < transform.childCount; i++)
                {
                    var child = transform.GetChild(j);
                    child.localPosition = new Vector3((m_CellSize.x + m_Spacing.x)*i - totalOffset.x*0.5f,
                        child.localPosition.y, child.localPosition.z);
                    j++;
                }
            }
        }
    }
}
