using System.IO;
using UnityEngine;
using Xunit;

public class LoginTests : AppHarness
{
    // J1: log in with phone and password; with "remember" the next start fills both, else the phone only.
    [Fact]
    public void LogsInAndRemembersThePassword()
    {
        string said = Do("type phonenumber 13800000001", "type password 123456", "click isSavedPassword/记住密码", "click LoginButton");
        Assert.Contains("scene loaded: Main\n", said);

        Restart(EngineHost.persistentDataPath);
        Launch();
        Assert.Contains("phonenumber  [input] \"13800000001\"", Do("show"));
        Assert.Contains("password  [input] \"******\"", Do("show"));

        Do("click isSavedPassword/记住密码", "click LoginButton");
        Restart(EngineHost.persistentDataPath);
        Launch();
        Assert.Contains("phonenumber  [input] \"13800000001\"", Do("show"));
        Assert.Contains("password  [input] \"\"", Do("show"));
    }

    [Fact]
    public void WrongPasswordAndAMissingOrMalformedPhoneAreRefused()
    {
        Assert.Contains("message: 密码错误", Do("type phonenumber 13800000001", "type password 654321", "click LoginButton"));
        Assert.Contains("message: 请输入手机号码", Do("type phonenumber", "click LoginButton"));
        Assert.Contains("message: 请输入正确的手机号码", Do("type phonenumber 1234", "click LoginButton"));
        Assert.Equal("Login", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    // J14: a loaded page keeps the one before it; back returns to it; at the end of the history back asks to quit.
    [Fact]
    public void BackReturnsToTheKeptPageThenAsksToQuit()
    {
        Do("type phonenumber 13800000001", "click RegisterButton");
        Assert.Null(GameObject.Find("LoginButton"));

        BackButtonScript.Back();
        Assert.Contains("phonenumber  [input] \"13800000001\"", Do("show"));

        BackButtonScript.Back();
        Assert.Contains("ContentText  \"已经达到最后一页了，您要退出系统吗？\"", Do("show"));
        Assert.Contains("the program quits", Do("click SureButton"));
    }
}
