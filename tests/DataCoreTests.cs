using System;
using System.Collections.Generic;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;
using Xunit;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// DataEntry before any data plug-in is logged in: every call answers with an error value
    /// instead of throwing. (The test folder has no plugins folder, so no plug-in is found here.)
    /// </summary>
    [Collection("Runtime")]
    public class DataCoreTests
    {
        // DataEntry subscribes to alarms through the service locator when first touched, so the
        // locator is set before any method that names DataEntry is compiled.
        static DataCoreTests()
        {
            TestServices.UseLocator();
        }

        static DataEntry Entry => DataEntry.Instance;

        [Fact]
        public void Login_without_a_matching_plugin_fails_with_a_code()
        {
            var rs = Entry.Login("127.0.0.1", 6605, "admin", "pwd", DeviceBrands.Selvero);
            Assert.Contains(rs.Item1, new[] { ErrorCodes.PluginNotFound, ErrorCodes.Exp });
            Assert.Null(rs.Item2);
            Assert.Null(Entry.DataService);
            // The player cannot use the default (unknown) brand, before any plug-in is looked at.
            Assert.Equal(ErrorCodes.UnSupport, Entry.Login("", 0, "", "", DeviceBrands.Unknown, true).Item1);
        }

        [Fact]
        public void Model_calls_without_data_service_give_empty_answers()
        {
            var entry = Entry;
            Assert.Null(entry.DataService);
            Assert.False(entry.AddModel<Card>(null));
            Assert.False(entry.AddModel(new Card { ID = "c1" }));     // nothing to check the id against
            Assert.Null(entry.GetModel<Card>("c1"));
            Assert.Empty(entry.GetAll<Card>());
            Assert.Null(entry.FindModel<Card>(c => c.ID == "c1"));
            Assert.Null(entry.GetModel<Card>(c => true));
        }
    }
}
