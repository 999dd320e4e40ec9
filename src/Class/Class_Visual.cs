using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Visual = System.Windows.Media.Visual;

namespace TortaVik.Class
{
    /// <summary>
    /// Visual tree helpers.
    /// </summary>
    public class Class_Visual
    {

        // 구시대적인 방법
        public T FindVisualParent<T>(DependencyObject obj) where T : class
        {
            //최상위 부모 찾기
            // obj가 null 이 아닐때까지 계속 반복해라
            while (obj != null)
            {

                // The starting object is checked too. Null comes back when the tree root is passed
                // without a match.
                if (obj is T)
                    return obj as T;
                obj = VisualTreeHelper.GetParent(obj);
                // 상위 부모의 것을 하나씩 계속 반환하는(Return)
            }
            // obj 찾을 수 없으면 NULL 반환
            return null;
        }


        /// <summary>
        /// 직계 자식 찾기
        /// </summary>
        /// <param name="myVisual"></param>
        /// <returns></returns>
        public List<Visual> FindVisualChildren(Visual myVisual)
        {
            //모든 자식 보기

            List<Visual> children = new List<Visual>();
            // Only direct children are listed, not deeper ones. With no children, the list is
            // empty.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(myVisual, i);
                System.Console.WriteLine("FindVisualChildren {0} {1}", i, v.GetType().ToString());
                children.Add(v);


            }
            return children;

        }
    }
}
