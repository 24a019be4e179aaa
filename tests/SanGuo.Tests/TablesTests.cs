/*
 * Builds a fresh game and checks that no table failed to load.
 */
using Xunit;

public class TablesTests
{
    [Fact]
    public void GameSceneLoadsEveryTable()
    {
        Harness.Fresh();
        Assert.Empty(Harness.TableLoadErrors);
    }
}
