using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using eBook.Model;
using eBook.Model.Object.Animation;
using Xunit;

namespace eBook.Tests
{
    // The models of a book as the program joins them: the operation recorder's step records, the
    // animation sets and paths of a page, and the book's exam settings.
    public class ModelTests
    {
        [Fact]
        public void StepRecordIsWrittenAsOneSimMagicElementWithItsExtraFields()
        {
            var step = new SingleStepRecord { OperationID = "op1", StepSequenceNumber = 3, stepID = 7, loginID = "u1" };
            step.stepArgsInSlice.stepName = "Drag";
            step.stepArgsInSlice.answer = "A";
            step.stepArgsInSlice.hasCorelationItem = true;
            step.stepArgsInSlice.OtherField.Add(new XElement("FromIdentifier", "p1"));

            XElement sim = step.ToXMLElement().Element("SimMAGIC");

            Assert.Equal("op1", sim.Attribute("OperationID").Value);
            Assert.Equal("3", sim.Attribute("StepSequenceNumber").Value);
            Assert.Equal("Drag", sim.Element("StepName").Value);
            Assert.Equal("A", sim.Element("Answer").Value);
            Assert.Equal("true", sim.Element("HasActionItem").Value);
            // The extra fields follow HasActionItem without their wrapper.
            Assert.Equal("FromIdentifier", sim.Elements().Last().Name.LocalName);
            Assert.Null(sim.Element("ExtraFileds"));
        }

        [Fact]
        public void ClonedStepKeepsItsOwnExtraFields()
        {
            var step = new SingleStepRecord { OperationID = "op1" };
            step.stepArgsInSlice.OtherField.Add(new XElement("ToIdentifier", "p2"));

            SingleStepRecord copy = step.Clone();
            copy.stepArgsInSlice.OtherField.Add(new XElement("Direction", "*"));
            copy.stepArgsInSlice.stepName = "Other";

            Assert.Single(step.stepArgsInSlice.OtherField.Elements());
            Assert.Equal(string.Empty, step.stepArgsInSlice.stepName);
            Assert.Equal(2, copy.ToXMLElement().Element("SimMAGIC").Elements().Count() - 9);
        }

        [Fact]
        public void AnimationSetWaitsUnlessWaitAllCompleteIsOtherThanOne()
        {
            var set = new AnimationSet();
            set.setAttribute(new Dictionary<string, object> { { "Repeat", "2" }, { "Identifier", null } });
            Assert.True(set.waitAllComplete());
            Assert.Equal(string.Empty, set.getIdentifier());

            set.attributes["WaitAllComplete"] = "1";
            Assert.True(set.waitAllComplete());
            set.attributes["WaitAllComplete"] = "0";
            Assert.False(set.waitAllComplete());

            set.repeat = 0;
            set.reset();
            Assert.Equal(2, set.repeat);
        }

        [Fact]
        public void AnimationReadsItsPathsInOrderAndOnlyBezierPathsKeepControlPoints()
        {
            var animation = new eBook.Model.Object.Animation.Animation();
            animation.initialAnimationPaths(XElement.Parse(
                "<Animation><AnimationPath Type='Line' X='10' Y='20'/>" +
                "<AnimationPath Type='Beizer' X='30' Y='40'><ControlPoint X='1' Y='2'/><ControlPoint X='3' Y='4'/></AnimationPath></Animation>"));

            Assert.Equal(2, animation.AnimationPaths.Count);
            Assert.Null(animation.AnimationPaths[0].ControlPointList);
            Assert.Equal(20, animation.AnimationPaths[0].Y);
            Assert.Equal(new[] { 1.0, 3.0 }, animation.AnimationPaths[1].ControlPointList.Select(p => p.X));
            Assert.Equal(30, animation.AnimationPaths[1].X);
        }

        [Fact]
        public void ExamInfoReadsTheBookSettingsWithChildElementsBeforeAttributes()
        {
            var info = new ExamInfo(XElement.Parse(
                "<ExamInfo IsExam='1' GroupCount='2' TotalScore='0'><TotalScore>80</TotalScore><RandomQuizRange>3,,5</RandomQuizRange></ExamInfo>"));

            Assert.True(info.IsExam);
            Assert.Equal(2, info.GroupCount);
            Assert.Equal(80, info.TotalScore);
            // One-based quiz numbers are kept zero-based; an empty entry becomes -1.
            Assert.Equal(new List<int> { 2, -1, 4 }, info.RandomQuizRange);
            Assert.False(new ExamInfo(XElement.Parse("<ExamInfo IsExam='true'/>")).IsExam);
            Assert.Empty(new ExamInfo(XElement.Parse("<ExamInfo/>")).RandomQuizRange);
        }
    }
}
