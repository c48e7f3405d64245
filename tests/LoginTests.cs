using System.IO;
using System.Linq;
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

    // J14: a loaded page keeps the one before it; back returns to it, and the page come back is kept again by the next; at the end of the history back asks to quit.
    [Fact]
    public void BackReturnsToTheKeptPageThenAsksToQuit()
    {
        Do("type phonenumber 13800000001", "click RegisterButton");
        Assert.Null(GameObject.Find("LoginButton"));

        BackButtonScript.Back();
        Assert.Contains("phonenumber  [input] \"13800000001\"", Do("show"));
        Do("click ForgetPasswordButton");
        Assert.Null(GameObject.Find("LoginButton"));
        Do("click BackButton");
        Assert.Contains("phonenumber  [input] \"13800000001\"", Do("show"));

        BackButtonScript.Back();
        Assert.Contains("ContentText  \"已经达到最后一页了，您要退出系统吗？\"", Do("show"));
        Assert.Contains("the program quits", Do("click SureButton"));
    }

    // J14: a question closes the open notice and is the one question box, however often it is asked.
    [Fact]
    public void QuestionsShareOneBoxAndCloseTheNotice()
    {
        Assert.Contains("message: 请输入手机号码", Do("click RegisterButton", "click BackButton", "click LoginButton"));
        BackButtonScript.Back();
        string asked = Do("show");
        Assert.Contains("ContentText  \"已经达到最后一页了，您要退出系统吗？\"", asked);
        Assert.DoesNotContain("请输入手机号码", asked);

        GameObject box = GameObject.Find("ConfirmBox(Clone)");
        Do("click CancelButton");
        BackButtonScript.Back();
        Assert.True(box != null && box.activeSelf);
        var boxes = GameObject.Find("Canvas").transform.Cast<Transform>().Select(t => t.name).ToList();
        Assert.Equal(1, boxes.Count(n => n == "ConfirmBox(Clone)"));
        Assert.Equal(1, boxes.Count(n => n == "MessageBox(Clone)"));
        Assert.Contains("the program quits", Do("click SureButton"));
    }

    // J14, BackButtonScript.LoadMainScene: with no history back opens the kept home page, also when nothing is left to keep or hide.
    [Fact]
    public void BackWithoutHistoryShowsTheHomePageAgain()
    {
        BackButtonScript.Back();
        Assert.Contains("scene loaded: Main1", Do("wait 0"));
        BackButtonScript.Back();
        BackButtonScript.Back();
        Assert.NotNull(GameObject.Find("CarButton"));
    }
}
