// The example host's scenes: the objects each scene of the game holds, named, placed and wired as
// the editor would wire them. No art: nothing is drawn.
using System;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        EnginePlayer.AddScene("login", login);
        EnginePlayer.AddScene("help", help);
        EnginePlayer.AddScene("room", room);
        EnginePlayer.AddScene("Game", game);
        EnginePlayer.AddScene("Game2", game);
        EnginePlayer.AddScene("Game3", game);
    }

    static GameObject obj(string name, GameObject parent, params Type[] types)
    {
        GameObject g = new GameObject(name, types);
        if (parent != null)
        {
            g.transform.parent = parent.transform;
            g.transform.localPosition = Vector3.zero;
        }
        return g;
    }

    static GameObject ui(string name, GameObject parent, params Type[] types) => obj(name, parent, types.Append(typeof(RectTransform)).ToArray());

    static GameObject text(string name, GameObject parent, string value = "")
    {
        GameObject g = ui(name, parent, typeof(Text));
        g.GetComponent<Text>().text = value;
        return g;
    }

    static GameObject input(string name, GameObject parent) => ui(name, parent, typeof(InputField));

    static GameObject panel(string name, string title, bool active = true)
    {
        GameObject g = ui(name, null);
        text(name + "_title", g, title);
        g.SetActive(active);
        return g;
    }

    static void button(string name, GameObject parent)
    {
        ui(name, parent, typeof(Button), typeof(HoverUIButtonPlaySound)).GetComponent<HoverUIButtonPlaySound>().Sound = new AudioClip { name = "hover" };
    }

    static void trigger(GameObject g, float radius)
    {
        Collider c = g.AddComponent<Collider>();
        c.isTrigger = true;
        c.radius = radius;
    }

    static GameObject prefab(GameObject g)
    {
        EnginePlayer.MakePrefab(g);
        return g;
    }

    static void login()
    {
        obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        login_button_mannger m = obj("login_button_mannger", null).AddComponent<login_button_mannger>();
        m.panel_login = panel("panel_login", "登录");
        m.login_user_text = input("login_user_text", m.panel_login);
        m.login_password_text = input("login_password_text", m.panel_login);
        m.login_gameobj = panel("login_gameobj", "登录框", false);
        m.panel_registered = panel("panel_registered", "注册");
        m.user_text = input("user_text", m.panel_registered);
        m.password_text = input("password_text", m.panel_registered);
        m.panel_query = panel("panel_query", "账号列表");
        m.query_text = text("query_text", m.panel_query);
        m.delete_name = input("delete_name", m.panel_query);
        m.panel_information = panel("panel_information", "信息");
        m.information_welcome = text("information_welcome", m.panel_information);
        button("room_button", m.panel_information);
        m.panel_choose_mode = panel("panel_choose_mode", "选择模式", false);
        m.panel_choose_mode.AddComponent<Map_choose_logic>();
        m.server_list = panel("server_list", "服务器列表");
        m.world_chat = panel("world_chat", "世界聊天");
        start_button_mannger chat = m.world_chat.AddComponent<start_button_mannger>();
        chat.chat_text = text("chat_text", m.world_chat);
        chat.send_text = input("send_text", m.world_chat);
        chat.button_text = text("button_text", m.world_chat);
    }

    static void help()
    {
        suggest_button_mannger s = panel("suggest", "游戏帮助 建议").AddComponent<suggest_button_mannger>();
        s.chat_text = text("chat_text", s.gameObject);
        s.send_text = input("send_text", s.gameObject);
        s.button_text = text("button_text", s.gameObject);
    }

    static void room()
    {
        Socket_Manager sm = obj("Socket_Manager", null).AddComponent<Socket_Manager>();
        sm.server_ip = "127.0.0.1";
        sm.onlinelist_text = text("onlinelist_text", null);
        sm.roomlist_text = text("roomlist_text", null);
        sm.room_desk2 = ui("room_desk2", null);
        text("room_desk2_name", sm.room_desk2);
        text("room_id", null).AddComponent<UI_RoomId_text>();
        text("message_box", null).AddComponent<UI_Message_claerself>();
    }

    static void game()
    {
        GameObject jump = prefab(obj("jump_effect", null));
        GameObject[] bullets = Enum.GetValues<BulletType>().Select(bullet).ToArray();
        GameObject left = player("PlayerLeft", -5f, typeof(CharactorA), typeof(Throw_logic_manager), jump);
        GameObject right = player("PlayerRight", 5f, typeof(CharactorB), typeof(Throw_logic_manager2), jump);
        left.GetComponent<Throw_logic_manager>().BulletDic = bullets;
        right.GetComponent<Throw_logic_manager2>().BulletDic = bullets;
        Socket_TCP_frame_synchronous sync = left.AddComponent<Socket_TCP_frame_synchronous>();
        sync.player2_tr = right.transform;
        sync.palyer2_cc = right.GetComponent<CharacterController>();
        right.AddComponent<Animator>();
        right.AddComponent<girl_animator>();
        ui("power_bar", null).AddComponent<Player1LineChange>();
        obj("ItemsSpawn", null).AddComponent<ItemsSpawn>().creat_game = new[]
        {
            item<Item_CD_logic>("item_cd"), item<Item_BigBullet>("item_big"), item<Item_HP_logic>("item_hp"), item<Item_Trace_logic>("item_trace")
        };
        text("HUD", null).AddComponent<UIMannger>();
        text("message_box", null).AddComponent<UI_Message_claerself>();
        GameObject die = obj("die_zone", null, typeof(dielogic), typeof(die_player));
        die.transform.position = new Vector3(-30f, 0f, 0f);
        trigger(die, 2f);
        // A sphere whose top lies at y = -20: what falls there is gone.
        GameObject floor = obj("crash_floor", null, typeof(DestroyCrash));
        floor.transform.position = new Vector3(0f, -1020f, 0f);
        trigger(floor, 1000f);
    }

    static GameObject player(string name, float x, Type controller, Type manager, GameObject jump)
    {
        GameObject p = obj(name, null, typeof(CharacterController), controller, manager, typeof(AudioSource));
        p.tag = "Player";
        p.GetComponent<CharacterController>().radius = 1f;
        CharactorBehaviourB c = p.GetComponent<CharactorBehaviourB>();
        c.jump = jump;
        c.left = obj("left_effect", p);
        c.right = obj("right_effect", p);
        c.left.SetActive(false);
        c.right.SetActive(false);
        obj("Line", p, typeof(Line));
        p.transform.position = new Vector3(x, 0f, 0f);
        return p;
    }

    static GameObject bullet(BulletType type)
    {
        GameObject root = obj("bullet_" + type, null);
        GameObject ball = obj("ball", root, typeof(SpriteRenderer), typeof(Throw_logic));
        trigger(ball, 0.3f);
        GameObject kick = obj("kick", root);
        kick.SetActive(false);
        obj("particles", root, typeof(ParticleSystem), typeof(follow_throw_thing));
        Throw_logic t = ball.GetComponent<Throw_logic>();
        t.type = type;
        t.Effect_kick = kick;
        if (type == BulletType.TraceBullet)
        {
            ball.AddComponent<liziMove>();
        }
        return prefab(root);
    }

    static GameObject item<T>(string name) where T : Items
    {
        GameObject g = obj(name, null, typeof(SpriteRenderer), typeof(T));
        trigger(g, 0.5f);
        obj("particles", g, typeof(ParticleSystem));
        return prefab(g);
    }
}
