using MelvaLio.Base.Utils;
using MelvaLio.Model;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using Xunit;
using YunvaIM;

namespace Game.Tests
{
    public class NetTests
    {
        [Fact]
        public void LegionInfoRequestGetsTheServersReplyReadByTheGamesModel()
        {
            StandInServer.Reset();
            StandInServer.OnExtension("lgpll", call =>
            {
                ISFSObject reply = new SFSObject();
                reply.PutInt("groupId", call.Params.GetInt("groupId"));
                reply.PutUtfString("groupName", "Wolves");
                reply.PutUtfString("groupIcon", "icon_3");
                reply.PutInt("groupGrade", 2);
                reply.PutUtfString("notice", "train at nine");
                reply.PutInt("createPlayerId", 1001);
                reply.PutInt("memberNum", 12);
                reply.PutInt("joinCheckMode", 1);
                reply.PutInt("joinUserLevel", 20);
                reply.PutInt("groupActivePoint", 350);
                reply.PutBool("status", true);
                call.Reply("lgpll", reply);
            });
            var client = new SmartFox(false);
            LegionBaseInfoModel legion = null;
            client.AddEventListener(SFSEvent.EXTENSION_RESPONSE, evt => legion = new LegionBaseInfoModel((SFSObject)evt.Params["params"]));
            client.Connect(MelvaLio.Commom.SystemConfig.BalancerServerIp, MelvaLio.Commom.SystemConfig.BalancerServerPort);
            ISFSObject request = new SFSObject();
            request.PutInt("groupId", 7);
            client.Send(new ExtensionRequest("lgpll", request));

            Assert.Null(legion);
            client.ProcessEvents();
            Assert.Equal(7, legion.LegionID);
            Assert.Equal("Wolves", legion.LegionName);
            Assert.Equal(12, legion.LegionMemberNumber);
            Assert.Equal("train at nine", legion.LegionNotice);
            Assert.Equal(1, legion.JoinCheckMode);
            Assert.True(legion.IsSignIn);
        }

        [Fact]
        public void DataWrapperTakesTheGamesTypeOfEachSfsValue()
        {
            ISFSObject obj = new SFSObject();
            obj.PutInt("level", 3);
            obj.PutUtfString("name", "m4");
            obj.PutDoubleArray("props", new[] { 1.5, 2.0 });
            obj.PutSFSObject("owner", new SFSObject());

            Assert.Equal((int)DataType.INT, new DataWrapper(obj.GetData("level")).Type);
            Assert.Equal((int)DataType.UTF_STRING, new DataWrapper(obj.GetData("name")).Type);
            Assert.Equal((int)DataType.DOUBLE_ARRAY, new DataWrapper(obj.GetData("props")).Type);
            Assert.Equal((int)DataType.VELTEVIA_OBJECT, new DataWrapper(obj.GetData("owner")).Type);
            Assert.Equal(3, new DataWrapper(obj.GetData("level")).Data);
        }

        [Fact]
        public void ChannelMessageFromYunvaReachesItsListenerOnTheNextFrame()
        {
            EngineRun.NewScene();
            ImChannelMessageNotify received = null;
            System.Action<object> listener = data => received = data as ImChannelMessageNotify;
            EventListenerManager.AddListener(ProtocolEnum.IM_CHANNEL_MESSAGE_NOTIFY, listener);
            YunVaImSDK.instance.YunVa_Init(0, 0u, Application.persistentDataPath, false);
            uint parser = YunVaImInterface.parser_new();
            YunVaImInterface.parser_set_integer(parser, 1, 501);
            YunVaImInterface.parser_set_integer(parser, 2, 1);
            YunVaImInterface.parser_set_string(parser, 3, "hello");
            YunVaImInterface.parser_set_string(parser, 4, "Ann");
            YunVaImInterface.parser_set_string(parser, 5, "42;3;17");
            YunVaImInterface.parser_set_string(parser, 6, "0x001");

            Assert.IsType<ImChannelMessageNotify>(YunvaMsgBase.GetMsg(90116, parser));
            Assert.Null(received);
            Engine.RunFrame();
            EventListenerManager.RemoveListener(ProtocolEnum.IM_CHANNEL_MESSAGE_NOTIFY, listener);

            Assert.Equal("hello", received.messageBody);
            Assert.Equal("Ann", received.nickname);
            Assert.Equal(501u, received.userId);
            Assert.Equal("0x001", received.wildcard);
        }

        [Fact]
        public void FailedConnectionEndsTheAuthenticationWithLogOut()
        {
            EngineRun.NewScene();
            StandInServer.Reset();
            StandInServer.ConnectionFails = true;
            MelvaLio.Scripts.NetScript.Connection.VelteviaClient.Instance.Disconnect();
            var action = new MelvaLio.Scripts.NetScript.Action.NewAuthenticatePlayerAction(MelvaLio.Commom.SystemConfig.BalancerServerIp, MelvaLio.Commom.SystemConfig.BalancerServerPort);

            action.Start();
            Engine.RunFrame();

            Assert.Equal(MelvaLio.Scripts.NetScript.Action.ActionState.FINISHED, action.State);
            Assert.Equal(MelvaLio.Scripts.NetScript.Action.VelteviaActionErrorType.LogOut, action.Result.Error);
        }

        [Fact]
        public void RestartDisconnectsTheJoinedClientAndStartsTheGameAgain()
        {
            EngineRun.NewScene();
            StandInServer.Reset();
            var client = MelvaLio.Scripts.NetScript.Connection.VelteviaClient.Instance;
            client.Disconnect();
            var auth = new MelvaLio.Scripts.NetScript.Action.NewAuthenticatePlayerAction(MelvaLio.Commom.SystemConfig.BalancerServerIp, MelvaLio.Commom.SystemConfig.BalancerServerPort);
            auth.Start();
            Engine.RunFrame();
            Assert.True(auth.Result.IsSuccess);
            Assert.Equal(MelvaLio.Scripts.NetScript.Connection.ClientStateEnum.Authorized, client.GetCurrentClientState);

            MelvaLio.Commom.MonoSingleton<MelvaLio.Scripts.NetScript.Game.GameHandler>.Instance.Create();
            var restart = new MelvaLio.Scripts.NetScript.Action.RestartGameAction();
            restart.Start();
            Assert.Equal(MelvaLio.Scripts.NetScript.Action.ActionState.STARTED, restart.State);
            Engine.RunFrame();
            Engine.RunFrame();

            Assert.Equal(MelvaLio.Scripts.NetScript.Action.ActionState.FINISHED, restart.State);
            Assert.Equal(MelvaLio.Scripts.NetScript.Connection.ClientStateEnum.Disconnected, client.GetCurrentClientState);
            Assert.Equal("InitGame", Application.loadedLevelName);
        }
    }
}
