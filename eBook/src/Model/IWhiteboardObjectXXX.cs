/*
 * Declares an abstract class with no members, so it carries no state or behaviour of its own and
 * can only act as a base type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Expression.Drawing;
using Dorsatro.AddIns.Common;

namespace eBook.Model
{
    public abstract class IWhiteboardObjectXXX
    {
    }
}
