using System;
using Jalsato.Service.Eden;
using Xunit;

// The game's Response (GeneratedSource/Eden/Server/Request.cs) reading a server reply through the LitJson replacement.
public class JsonTests
{
    [Fact]
    public void ResponseReadsCodeDataAndAppUrl()
    {
        Response tResponse = new Response("{\"code\":200,\"data\":{\"response\":{\"user\":{\"level\":3}},\"app_version\":{\"url\":\"market://eden\"}}}");

        Assert.True(tResponse.IsStatusOK);
        Assert.Equal(3, Convert.ToInt32(tResponse.Data["user"]["level"].ToString()));
        Assert.Equal("market://eden", tResponse.AppURL);
        Assert.Null(tResponse.ServerTime);
    }

    [Fact]
    public void AReplyWithoutAppVersionHasNoAppUrl()
    {
        Response tResponse = new Response("{\"code\":10008,\"data\":{}}");

        Assert.Equal(10008, tResponse.ErrorCode);
        Assert.Null(tResponse.AppURL);
        Assert.Null(tResponse.Data);
    }

    [Theory]
    [InlineData("<html><body>502 Bad Gateway</body></html>", 9004)]
    [InlineData("Internal Server Error", 9001)]
    [InlineData("{\"code\":200,\"data\":", 9001)]
    public void ABodyThatIsNotJsonIsTheErrorItNames(string pBody, int pErrorCode)
    {
        EdenException tError = Assert.Throws<EdenException>(() => new Response(pBody));

        Assert.Equal(pErrorCode, tError.ErrorCode);
    }
}
