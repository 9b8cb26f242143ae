using System;
using MuPlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class ChatTests
    {
        static void Say(string line, string to = "")
        {
            if (!Shown("newUIByVelvevel/chatin"))
            {
                Click("newUIByVelvevel/nutchat");
            }
            Find("newUIByVelvevel/chatin/nguoichat").GetComponent<InputField>().text = to;
            Find("newUIByVelvevel/chatin/chattext").GetComponent<InputField>().text = line;
            Click("newUIByVelvevel/chatin/send");
        }

        static string ChatLine(int i)
        {
            return Text("newUIByVelvevel/TotalChat/Chat" + i + "/Text");
        }

        [Fact]
        public void PublicChat()
        {
            WorldTests.EnterWorld();
            Say("hello stupid world");
            Until(() => ChatLine(0) == "Knight : hello ****** world");
            Assert.Contains(WorldTests.Me().dChat, c => c.active && c.str == "hello ****** world");
        }
    }
}
