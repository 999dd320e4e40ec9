/*
 * Declares an empty class that has only a parameterless constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace TortaVik.Class
{
    public class ClassImage
    {
        public ClassImage()
        {

        }
    }
}
