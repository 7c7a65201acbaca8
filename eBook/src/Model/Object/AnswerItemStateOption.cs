/*
 * Seven answer-item states with default values, none being 0 and rightAnsInput 6; the lowercase
 * names are used as they stand.
 */
using System.Windows.Controls;
using System.Windows;
using System.IO.IsolatedStorage;
using System;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using eBook.Utility;

namespace eBook.Model.Object
{
    public enum AnswerItemStateOption { none, selected, wrongSelected, connected, wrongConnected, wrongAnsInput, rightAnsInput };
}
