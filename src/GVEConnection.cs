/*
 * Connects to the GVE server's own address and port, then logs in to the zone in ZoneName, passing
 * the fight id and the stance as login parameters. FightId, LoginStance and ZoneName are
 * write-only and are read only when messages are built, so they need to be set before
 * SendLoginRequest; unset, they are 0, 0 and an empty zone name. The ready message and every
 * parameter object made through BuildParameters carry the stance. A pass-section command from the
 * server is turned into a PassSection notice.
 */
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using MelvaLio.Commom;

// The GVE battle server's connection: PVPConnection's, logged in to the fight at its stance on the GVE server and zone.
public class GVEConnection : PVPConnection {
    private long                    fightId;                                        // 战斗号
    private int                     loginStance;                                    // 站位
    private string                  zoneName = string.Empty;                        // 区域名

    public long FightId { set { fightId = value; } }
    public int LoginStance { set { loginStance = value; } }
    public string ZoneName { set { zoneName = value; } }

    protected override void SendReady() {
        ISFSObject parameter = new SFSObject();
        parameter.PutInt(GVEConst.GVE_OWNER_ID, loginUser);
        parameter.PutInt(GVEConst.GVE_POSITION, loginStance);
        smartFox.Send(new ExtensionRequest(GVEConst.GVE_READY, parameter));

        // The state moves to WAITTING_CONFIRM only after the ready request has gone out.
        ChangeState(ConnectionState.WAITTING_CONFIRM);
    }

    protected override void OnExtension(BaseEvent evt) {
        // The base class handles every extension first; only the pass-section command gets extra
        // handling here.
        base.OnExtension(evt);
        if ((string)evt.Params["cmd"] == GVEConst.GVE_PASSSECTION_COMMAND) {
            OnNotify("PassSection");
        }
    }

    public override ISFSObject BuildParameters(params object[] parameters) {
        ISFSObject parametersDesc = base.BuildParameters(parameters);
        // The stance is added only when the base class built an object, so a null result is passed
        // on unchanged.
        if (parametersDesc != null) {
            parametersDesc.PutInt(GVEConst.GVE_POSITION, loginStance);
        }
        return parametersDesc;
    }

    protected override void ConnectServer() {
        smartFox.Connect(SystemConfig.gveServerAddress, SystemConfig.gveServerPort);
    }

    public override void SendLoginRequest() {
        ISFSObject parameters = new SFSObject();
        parameters.PutLong("fId", fightId);
        parameters.PutInt("posi", loginStance);

        smartFox.Send(new LoginRequest(loginUser.ToString(), loginPassword, zoneName, parameters));

        ChangeState(ConnectionState.LOGINING);
        // The count goes up on every login request, the first one included.
        reconnectCount++;
    }
}
