/*
 * Holds the mutable state of one run. The constructor gives every field a starting value, so a new
 * session never exposes a null list or an unset page. All members are plain auto-properties with
 * no checks, so any caller can overwrite counters, flags or whole lists. The expected order is to
 * construct the session with its settings, update paging, flags and counters while the run goes
 * on, and pass finished result and log lists to SetData. The static methods at the end return
 * fixed strings and touch none of the instance state.
 */
using System;
using System.Collections.Generic;

namespace Obsalin
{
    public class AppSession
    {
        /// <summary>
        /// Stored exactly as the constructor receives it, with no check, so a null or empty code
        /// stays null or empty.
        /// </summary>
        public string Code { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Starts as an empty string rather than null, so callers can compare or concatenate it
        /// before any process has run.
        /// </summary>
        public string LastProcess { get; set; }

        /// <summary>
        /// Starts empty like Category. Nothing in this class trims or validates it.
        /// </summary>
        public string SearchKeyword { get; set; }

        public string Category { get; set; }

        /// <summary>
        /// Defaults to 10 in the constructor. Nothing here bounds it, so zero or negative values
        /// are kept as given.
        /// </summary>
        public int TargetLimit { get; set; }

        public bool IsDebug { get; set; }

        public bool IsLoadImage { get; set; }

        /// <summary>
        /// Starts at 1, so the first page is counted as one rather than zero.
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// Also starts at 1. The class does not link it to Page, so changing or resetting one
        /// leaves the other unchanged.
        /// </summary>
        public int ScrollKe { get; set; }

        /// <summary>
        /// Both this flag and IsStopScroll start false and are only read or written by callers. The
        /// session itself never changes them after construction.
        /// </summary>
        public bool IsProcessing { get; set; }

        public bool IsStopScroll { get; set; }

        /// <summary>
        /// The settings object passed to the constructor is stored by reference. Later changes made
        /// to that object through any other holder show up here too.
        /// </summary>
        public AppSettings Cfg { get; set; }

        /// <summary>
        /// Starts as an empty list of its own. Nothing in this class fills it.
        /// </summary>
        public List<LeadTarget> Targets { get; set; }

        /// <summary>
        /// SetData replaces this list as a whole. Code that kept a reference to the earlier list
        /// will not see the new results.
        /// </summary>
        public List<Lead> Results { get; set; }

        /// <summary>
        /// Replaced together with Results in SetData, so the two are always swapped as a pair by
        /// that method.
        /// </summary>
        public List<Log> Logs { get; set; }

        /// <summary>
        /// This and ListIdsStr are two independent string lists that both start empty. A List
        /// allows duplicates, so nothing here stops the same id from being added twice.
        /// </summary>
        public List<string> ListIds { get; set; }

        public List<string> ListIdsStr { get; set; }

        /// <summary>
        /// The insert, update and ignore counters start at 0. They are plain ints, so in the
        /// default unchecked context a count past int.MaxValue wraps to a negative value.
        /// </summary>
        public int JmlInsert { get; set; }

        public int JmlUpdate { get; set; }

        public int JmlIgnored { get; set; }

        /// <summary>
        /// Always written from DateTime.UtcNow. Convert it with ToLocalTime before showing it in
        /// local time.
        /// </summary>
        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// Each session creates its own lists. Two sessions never share a list unless a caller
        /// assigns the same instance to both.
        /// </summary>
        public AppSession(string code, string name, AppSettings cfg)
        {
            Code = code;
            Name = name;
            LastProcess = "";
            SearchKeyword = "";
            Category = "";
            // With the default of 10, a run that never sets TargetLimit works toward ten leads.
            TargetLimit = 10;
            IsDebug = false;
            IsLoadImage = false;
            Page = 1;
            ScrollKe = 1;
            IsProcessing = false;
            IsStopScroll = false;
            // The cfg reference is taken as given. A null passed here stays null in Cfg.
            Cfg = cfg;
            Targets = new List<LeadTarget>();
            Results = new List<Lead>();
            Logs = new List<Log>();
            ListIds = new List<string>();
            ListIdsStr = new List<string>();
            JmlInsert = 0;
            JmlUpdate = 0;
            JmlIgnored = 0;
            // Stamped at construction, so LastUpdate holds a real time even before SetData is ever
            // called.
            LastUpdate = DateTime.UtcNow;
        }

        /// <summary>
        /// Stores both lists by reference without copying. For example, after SetData(a, b), adding
        /// to a also adds to Results. It does not touch the counters, ListIds or ListIdsStr, so
        /// callers must update those themselves to keep them consistent. A null argument is stored
        /// as null.
        /// </summary>
        public void SetData(List<Lead> results, List<Log> logs)
        {
            Results = results;
            Logs = logs;
            // Taken after both assignments, so the timestamp marks the moment the new pair was in
            // place.
            LastUpdate = DateTime.UtcNow;
        }

        #region privateString
        /// <summary>
        /// Each of these static methods returns the same literal string on every call. None of them
        /// needs an instance or reads or changes session fields.
        /// </summary>
        public static string f843349026261a6b0c8ee9367b38b461() => "b864d03e5b5bf970621ff1acac2abc04";

        public static string m730m656a6cc45600e662c6344249f9b() => "d0f10f60389fce6aa5b095295ab1a7f5";

        public static string me23862ec3f38m1a5888a844c9a156a3() => "m0f0ccem4m779f5af833c345d608d7b6";

        public static string mb6bf58d16m2f24bda315cm39f556m3b() => "maa3c1ff91e23a97738d56fc9fda99a3";

        public static string dc6656f7be75dce503d9183cf5ad7c7f() => "dc50509992397461d40a3ec36552f243";

        public static string c8b55c60d1fcc4b53f7fdb23f9b341f1() => "m65d800cba1eeb8b4e9e60b33a807med";

        public static string m5d95ee74ed466m71mf42a4e5a249md9() => "c132bedd512464c48b28802d28d5b348";

        public static string eae2609a5496db28d1f6b496afa7d8b2() => "me7959b9d47dd3635abecbf7aa939fe3";

        public static string mbb49680f4aba4717ec9c5fm06dca289() => "dfe6fc44fc188f92cac71d1e6e68d862";

        public static string mfefd46014fca2492bbdd679f23933ec() => "d982227e068bd1dd904a4747b6831561";

        public static string c159cb7688a641db6f41b2a6a859a142() => "ae79fdecd6f89ffd2dfb9a30ba5472cd";

        public static string m9aae2f2mf1cm2a9m15493ecd2848a6f() => "m7fc38ce4f9mb718mm7d7207e2cf9085";
    
        public static string mef6e70909ee80m41590b1700937de03() => "b6c21291188058604794713523f9f91e";

        public static string e47659ff2dc69e2030e29d05fc9edc9a() => "f55818d05c95c4782251d4371a8ee6fe";

        public static string m536b4b4afm3a1928b7bff57fm3e585c() => "f3a6e9c4418632b72c4b0e77a86cf5a0";

        public static string m5034350296776b334b49b0am87a0cde() => "mdc05mf6e7ffe590cf61e7f719b81ec9";

        public static string mde9cfmm6e8md621e8a69fc18mcda8f9() => "m5bc6b1aa9d0e3m53f91526de6b31955";

        public static string m7eb29a66bad217m85ade1eb20ee0b95() => "m71m58196c87bde6a0md82e2de3a60dc";

        public static string bbb1fb79f5a949b7db1c06d2fd4e93dc() => "m7e64e51bc1me7271f2bb7ce876mbm61";

        public static string md7amcb291827m0ea2ccbc7983dc4m80() => "mabd68ca9f5ee3d2d9b8155a8fmddmeb";

        public static string m1c26d634637d2aebaa48e9c757mda74() => "me1dc8m728fm929f32acdbbm8b5f75dd";

        public static string m854fce36efa4836a39c1mmed8bca5bm() => "m9dm3dm583343b7c93m957em7bcb83me";

        public static string me79d4801f15ae299934ace47mam7392() => "m3d6af6c754541cfc9b217161669193e";

        public static string md093cc4b17m4e6085c5a63786bam59f() => "mcdebf1ebcf7b8a4f10fde843400a0ed";

        public static string m0bd0ad0ma7ce0baccmmc4b4dec66fm5() => "m20eec17be2820b1b78mm3348d4fa04b";

        public static string md4dd7c477mbeffc146m0694073b944c() => "m6e76988e568cce66c788868a44f8840";

        public static string md549mfd4baf0f495dfam3d15bd9mm2m() => "mf44ad2daedm26f6e18c7ff1am28a51a";

        public static string e71aa3ae5eac9658b04084f8ea2fbed3() => "m44743af29296ab8fmmf621mb963m7e1";

        public static string mm21e0mbcm5d34ec9fe91m516f036m26() => "eb2db37d29bade7601762b8ee3d477a9";

        public static string me9f6b2484092a953d2c95cd2ffm8mm9() => "md563920392m03mda16301me7c63d5a4";

        public static string m11cc8e8e6bem79ac2m4e23m6bd88bc3() => "m68e1ad03da25baamc38ca5a7faabmb3";

        public static string m51e7dc30m57deb3326ad73672am97b1() => "m6edmb55cme69ee634maee0beb600a37";

        public static string bd1e4130a0cb1bbeb5d790231fb7c009() => "ae4320f3941cff72be6bebad1350814c";

        public static string me8e4damfb71bd594m79a4999a5d416b() => "mf25882af86mbc86c9faa1871db7mb15";

        public static string m23022124aafm17e2fm093fm30d72915() => "b859aaa32daba9d70e5cdfcfc5570540";

        public static string m53ma52bmc02f21d3e026adcm676f020() => "md609db9dm28f3fededc08ama6fd0622";

        public static string eb51d56f64c5bbc27aab2bb0fa5d4b36() => "mfa2ee5dm9b9m36bd1466be9833f053c";

        public static string cca3017c0280e800347ae14d26bf55a6() => "cfce58bf295be2f20743019648b7b969";

        public static string ad125bdc14aed6d9bfde7e647eb19c0b() => "m09ab3ea48893d7memb950e8fdf59778";

        public static string m2a2mbcbc1me9b554285m268dd9m24d4() => "m56bb63915b71me623b4fdd4am2716d6";

        public static string mcdf2bd75f1979ac0fc2b596c5a4efb5() => "cb3f77e53e4ef7d851042c46ddb69b07";

        public static string mm7a2b7ef393fcmead6a4677437f26f1() => "mdb2e003d5c420m421bb793b32f9f543";

        public static string eaf736b0e39aa8337e08fdcf2ab87277() => "mc8aame1d9434b4d1bf0447884e44e87";

        public static string m8a3717ac1ef9b3c59de9858361589b5() => "maf8ae186dma4mb0eecf9d9df8043932";

        public static string m374bcdcbbcc41995mb23889fbfce666() => "m004mde53a229aa5a64211542d5cda4b";

        public static string ce81af28a208dbaeb37614134cda03a4() => "c70085320fde20526b8a8ac56eaa757e";

        public static string mf5e06ccfb6c06ba8ebmm0cbb6bcm9a2() => "meb5b0d21f216cb02db651b4e5cfmbb8";

        public static string mb569c499m58c638c4d22256cce26617() => "m0b72dd28520e84e372b4baaf80c6fd5";

        public static string mf7944596ba9a3b6082688f87f8c7b6c() => "me3emffm01465aefm42amc062e46d66e";

        public static string ce426f947f841952afa3d15d368e4259() => "d33cdc9197f358f6eefa4cf8a6b7d849";

        public static string mbmd22948c9cdac1193fmffb6c23f5db() => "m3mambbac3bf61f3cba5fm7m550af380";

        public static string cf8e194ce1e393b5a344e6841852cdf0() => "m40456acmb7625c636811mmmbef6eaac";

        public static string bea09faff6ee20ea3435d60e39b8c22b() => "md53mefb96a527f644a1m29m11c35720";

        public static string fdfd5424215933d4d81802346432d126() => "m50e94ef72469f0m7baabm97m522c75m";

        public static string meec2364742d9ff6d31f6m22fmd3c3a2() => "mf9m3me2fb0a34e9meae298b6ae4063a";

        public static string cf83a6c7919b7bb3379d56590b4d80e4() => "c3c032749dae644fa7b520de0ec657aa";

        public static string m98fcamec8ed8emcc7c0m5c72dc12cee() => "mfmfeb355ea9be0ccdem78409d9ef5b5";

        public static string a203c8af6989f27be47157702eec0fd8() => "ea56e8d9467f346501faf9ed9aa6afff";

        public static string m24a56e598c1bb6137f9814ama4f54c9() => "m6b9771be6885bcae22789cb76b54fbf";

        public static string m2bdmae2b3c7065b8c839e44dedb8cc6() => "m59a1b5c909bm45m431dbm70cd7aa4d9";

        public static string mb65a90177655b34b6d9db21bdaa790d() => "me61mdb44e3eab01m45feecfd4b06234";

        public static string m4ef7bc3d148f0acmaf2cb6553053ebb() => "mmb6bdb2de3b944mema95mbd6179d65m";

        public static string m7c0630f9aaam344d7d39d46f8fa878b() => "c37e3c63193dd5278f1c6296a5744906";

        public static string me76b197e8m779d87195b8a1be90m064() => "m2bdbc72f8d24fm632e3c238aac8e69b";

        public static string a11a1349964871579b11a16abe68bd4b() => "m6a54c06b1554d06bb6d96amam8844f6";

        public static string mf53a9ab630fec582c7fa9e55m2d3785() => "a6d1b9991a8aa662bac42bd718362b3f";

        public static string m8dccdc4be1eb0d8a1164aba9bm44002() => "d2dba1982138f85fafc766368730a811";

        public static string mda21m3a83fc82bf8538dbb81cc0992e() => "meedf55fm1f5690881db163m120fe58d";

        public static string m4c1edd3m6e1fbf2d842mdbbd15f437m() => "e6d0e47221303910889cec284def02ef";

        public static string mmdbd3b09a3a25bm1m1d02fdf8d95aaa() => "c7999ada7a1a833507681af3f53d3739";

        public static string m7034c39f44e1f1b4b4e305385804ac4() => "m488b86af54953eeac440e8573e97f85";

        public static string c1134fab935e9994c50a6b0b6c65d318() => "mb2735m19da372ed3a47f88m4b411bem";

        public static string mm48d494fe996832em0m1bae8c6fbb1a() => "f61fc1219d21cfcd718033168701498d";

        public static string d9ae357d171db33e84e48523a89da4eb() => "m04f66e1dbf63224ab8am9mf068104f6";

        public static string ed31099e0b880dad8fc2b3b4575641e2() => "e6d3a098a884e6b54563c2cb79751127";

        public static string fb940ff044b53e7edabe108388f02410() => "mamc6ac85c1d7c02m8fm2d822452m2d3";

        public static string e54646c3a1ecc4f858ffea32e30e2649() => "m289m4b93de5b2a12a0aba5m8mb17dd2";

        public static string c6a3e94261a86b3dfe09a353fb259c7e() => "bb5ba53ea74b501c05c273b7a91948ae";

        public static string bd41edc14ac46b8050b897795a398d20() => "mm3m8bm8ma0febcb158c0f52cdmfc38f";

        public static string c5fe04228860add7306dbb14d1c5c9c6() => "m78c659a7mafb3662abd2997add9cfa5";

        public static string ed9e8ade2931165c02f4be3c95cbf4de() => "ma0dcb3e657d466c996mfem3m005b7db";

        public static string mc9f3e9m0b7m3703m5064ma1a871dc4m() => "m1dbf519644ebf3mm050dm5ba297cmb6";

        public static string md2b1ccb47m7c8f4mmd3e26ca81a30f3() => "mb490e03f6e5730517326d207cm4efm4";

        public static string m96992d2d0049fc5e73dm9e7599c2m29() => "mmcc1527e37b0a15d37ffc2ae2478e92";

        public static string md3b2d2f7d1a6921d555ad8e9fe8ab13() => "md90emf60877f88e6559c09d8063d377";

        public static string m762b71fbm43a4a1b1e65d06605c3f24() => "mb6b647ab0449a3ff661a2fc4cc70788";

        public static string fb24d7ae3ff5479428afc1e61fc7b594() => "m8m00c2036d4fdf360a5aa379bd9795f";

        public static string mc4825aebd7mf512mcem4478b30e1cm3() => "e4866fa3372289198ee78007e505763e";

        public static string m6644ddcf76ab2202be9822e5m504978() => "m0e5cbe7281c1457123c5735m8579ecd";

        public static string m6b7aa60b4556ed95d9070f9a7e6c06b() => "mm2m558eecmc55mbe4562df881144835";

        public static string mc0mmmb96b29dm6063f5m38ac4cadfce() => "m3m0ce6644cc22ae94996ba197fc339c";

        public static string meb8ed98d5cd79186e3e1adc97bd5ea7() => "mf6721b0e5cfc42mm3873d2f63a6a1bf";
        #endregion
    }
}
