/*
 * Delegate type for a void method that takes a single double opacity value.
 */
using System.Windows.Forms;

namespace EVSATO.AppFramework.Forms
{
    internal delegate void setSplashOpacityDel(double opacity);
}
