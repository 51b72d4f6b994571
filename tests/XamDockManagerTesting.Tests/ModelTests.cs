/*
 * Checks the models with xUnit: the items a new ViewModel starts with, the format and uniqueness
 * of each WsModel's GUID, and ParameterRecord's refusal of a repeated key.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace XamDockManagerTesting.Tests
{
    public class ModelTests
    {
        [Fact]
        public void NewViewModelHoldsTheThreeStartTabs()
        {
            ViewModel vm = new ViewModel();

            // The headers are compared in order, so reordering the start tabs fails this check.
            Assert.Equal(new[] { "Tab 1", "Tab 2", "Tab 3" }, vm.Items.Cast<WsModel>().Select(item => item.Header));
            Assert.Equal(new[] { typeof(O1), typeof(O2), typeof(O1) }, vm.Items.Select(item => item.GetType()));
            Assert.All(vm.Items.Cast<WsModel>(), item =>
            {
                Assert.True(item.IsInit);
                Assert.Empty(item.DataSource);
            });
        }

        [Fact]
        public void EachModelHasItsOwnGuidThatCanNameAPane()
        {
            WsModel first = new O1("Tab 1");
            WsModel second = new O2("Tab 2");

            // A leading Z before 32 lowercase hex digits keeps the GUID usable as a WPF element
            // Name, which can't begin with a digit.
            Assert.Matches(new Regex("^Z[0-9a-f]{32}$"), first.GUID);
            Assert.NotEqual(first.GUID, second.GUID);
        }

        [Fact]
        public void ParameterRecordRefusesASecondValueUnderTheSameKey()
        {
            WsModel.ParameterRecord record = new WsModel.ParameterRecord(1);
            record.ParameterValues.Add("col1", new WsModel.ParameterRecord.ParameterValue("1", 1.337));

            // The second Add under "col1" must throw instead of replacing the first value.
            Assert.Throws<ArgumentException>(() => record.ParameterValues.Add("col1", new WsModel.ParameterRecord.ParameterValue("1", 2.048)));
        }
    }
}
