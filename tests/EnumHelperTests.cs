using System.Linq;
using caltevia.Common.WPF.MVVM.Helpers;
using Xunit;

namespace caltevia.Common.WPF.MVVM.Tests
{
    public class EnumHelperTests
    {
        enum Fruit
        {
            [EnumMemberName("Green apple")]
            Apple,
            Pear
        }

        [Fact]
        public void MembersAreNamedByAttributeElseByField()
        {
            var values = EnumHelper.GetEnumViewModelCollection<Fruit>();

            Assert.Equal(new[] { "Green apple", "Pear" }, values.Select(v => v.Name));
            Assert.True(values[0].Value == Fruit.Apple && values[1].Value == Fruit.Pear);
        }

        [Fact]
        public void ExplicitConversionNamesTheMemberOrGivesAnEmptyName()
        {
            Assert.Equal("Green apple", ((EnumValueViewModel<Fruit>)Fruit.Apple).Name);
            Assert.Equal("Pear", ((EnumValueViewModel<Fruit>)Fruit.Pear).Name);
            Assert.Equal(string.Empty, ((EnumValueViewModel<Fruit>)(Fruit)42).Name);
        }
    }
}
