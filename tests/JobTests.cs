using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, each on a fresh start of the example's scene.
/// </summary>
public class JobTests
{
    public JobTests(){
        Host.Start();
    }

    [Fact]
    public void StartShowsTheMenuWithItsMusic(){
        Assert.StartsWith("shown: Title Background, Title, Play, Instructions, Quit\nmusic: Menu\n", Host.Shown());
    }
}
