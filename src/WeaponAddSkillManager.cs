/*
 * Runs the flow that adds a skill to a weapon by using up a material item from storage, as a state
 * machine driven once per frame. Update polls whichever UI object the current state opened (unit
 * selector, item selector, select window, connection, animation or message window) and moves on
 * through setState. setState first tears down what the state being left owns, then builds the
 * objects for the new state. Delayed moves go through setStateWaitTime and WAIT_NEXT_STATE. The
 * selected unit, weapon and material indices, useGoldFlg and successFlg carry data from one state
 * to the next, and isFinish reports true once CLOSE has fallen back to NON.
 */
using UnityEngine;
using System;

public class WeaponAddSkillManager : MonoBehaviour, WeaponAddSkillConfirmWindow.EventListner
{
    /// <summary>
    /// States run roughly in declared order from OPEN to ADD_SKILL_RESULT_WEAPON. Each NO_* state
    /// shows one message. NO_MATERIAL then closes the flow, and the other NO_* states return to
    /// MATERIAL_SELECT.
    /// </summary>
    private enum State
    {
        NON = 0,
        OPEN,
        UNIT_SELECT,
        WEAPON_SELECT,
        MATERIAL_SELECT,
        ADD_SKILL_INFO,
        ADD_SKILL_DIALOG,
        ADD_SKILL_CONNECT,
        ADD_SKILL_EFFECT,
        ADD_SKILL_MESSAGE,
        ADD_SKILL_RESULT_WEAPON,

        NO_MATERIAL,
        NO_SAME_MATERIAL,
        NO_SAME_ADD_SKILL,
        NO_ATTRIBUTE,
        NO_WEAPON_TYPE,
        CLOSE,
        WAIT_NEXT_STATE,
    }

    /// <summary>
    /// Starts at NON (value 0), so isFinish returns true before open is ever called.
    /// </summary>
    private State state;

    public UserStatusWindow2    userStatusWindow2;

    NGUIInfoTextObject          nguiInfoTextObject;
    WaitTimeObject              waitTime;
    UnitSelectManager           unitSelectManager;
    HandItemSelectManager       handItemSelectManager;

    public WeaponAddSkillConfirmWindow  weaponAddSkillConfirmWindow;
    public WeaponAddSkillAnimeWindow    weaponAddSkillAnimeWindow;

    private UnitData                    selectUnit;
    /// <summary>
    /// Indexes selectUnit.equipItem when a unit was picked, or storage items when the storage
    /// button was used (selectUnit is null then).
    /// </summary>
    private int                         selectWeaponIndex;
    /// <summary>
    /// Storage index of the material. It is used both to look the material up and to delete it when
    /// the connection starts.
    /// </summary>
    private int                         selectMaterialIndex;

    private ItemData                    selectWeaponData;
    private WeaponMasterData.Data       selectWeaponMstData;
    private WeaponStrengthMaterialMasterData.Data selectMaterialData;
    private SkillMasterData.Data        addSkillMstData;
    private ItemData.AddSkillData       addSkillData;

    ConnectObject       connectObject;
    MessageWindow       messageWindow;
    SelectWindow        selectWindow;
    WeaponDetailWindow  weaponDetailWindow;
    CommonButton        backButton;

    /// <summary>
    /// Set by the confirm window. When true, success is forced, no silver is paid, and each rolled
    /// parameter's minimum is raised to the middle of its range.
    /// </summary>
    bool                useGoldFlg;
    bool                successFlg;

    /// <summary>
    /// Material list page, kept so that returning to MATERIAL_SELECT reopens the same page. It is
    /// reset to 0 once the effect starts.
    /// </summary>
    private int         itemPage;
    /// <summary>
    /// Built when ADD_SKILL_EFFECT is entered and shown again by ADD_SKILL_MESSAGE if the animation
    /// is skipped.
    /// </summary>
    private string      resultText;

    /// <summary>
    /// Timer and target for WAIT_NEXT_STATE. Only setStateWaitTime writes them.
    /// </summary>
    WaitTimeObject  waitTimeNext;
    State           nextState;

    void Start()
    {
        // Registers this manager as the confirm window's listener, so OnEventExec and OnEventClose
        // are called back into this class.
        weaponAddSkillConfirmWindow.Init(this);
        weaponAddSkillAnimeWindow.Init();
    }

    // Update is called once per frame
    void Update()
    {
        // After the 0.3 s timer started on entering OPEN, the flow goes to NO_MATERIAL if the user
        // holds no item of type 8, and otherwise to unit selection.
        if (state == State.OPEN)
        {
            // ウェイト処理中
            if (waitTime.checkWaitTime() == true)
            {
                if (UserLegionData.Get().checkHaveItemType(8) == false){
                    setState(State.NO_MATERIAL);
                }
                else
                {
                    setState(State.UNIT_SELECT);
                }
            }
        }
        else if (state == State.UNIT_SELECT)
        {
            // The selector is polled each frame. If a unit and the storage flag are both reported
            // in one frame, the storage branch runs second, leaving selectUnit null with the same
            // pending target.
            if (unitSelectManager.getSelectUnit() != null)
            {
                selectUnit = unitSelectManager.getSelectUnit().getUnitData();

                setStateWaitTime(State.WEAPON_SELECT, 0.2f);
            }

            // 倉庫が押されたとき
            if (unitSelectManager.getSelectStorageFlag())
            {
                selectUnit = null;
                setStateWaitTime(State.WEAPON_SELECT, 0.2f);
            }
        }
        else if (state == State.WEAPON_SELECT)
        {
            // An empty or null selection means nothing was picked, so the flow goes straight back
            // to unit selection with no delay.
            if (handItemSelectManager.isFinish() == true){
                System.Collections.Generic.List<int> indexList = handItemSelectManager.getSelectIndexList();

                if (indexList == null || indexList.Count == 0){
                    setState(State.UNIT_SELECT);
                }
                else{
                    // Only the first selected index is used.
                    selectWeaponIndex = indexList[0];

                    if (selectUnit != null){
                        // Where the weapon comes from depends on the earlier choice: the unit's
                        // equipped item, or a storage item when selectUnit is null.
                        selectWeaponData = selectUnit.equipItem[selectWeaponIndex];
                    }
                    else{
                        selectWeaponData = UserLegionData.Get().getStorageItem(selectWeaponIndex);
                    }

                    selectWeaponMstData = WeaponMasterData.Get(selectWeaponData.id);

                    setStateWaitTime(State.MATERIAL_SELECT, 0.3f);
                }
            }
        }
        else if (state == State.MATERIAL_SELECT)
        {
            // An empty selection here ends the whole flow through CLOSE rather than stepping back
            // to weapon selection.
            if (handItemSelectManager.isFinish() == true){
                System.Collections.Generic.List<int> indexList = handItemSelectManager.getSelectIndexList();

                if (indexList == null || indexList.Count == 0){
                    setState(State.CLOSE);
                }
                else{
                    // The page is saved before any error state, so the material list reopens where
                    // the user was.
                    itemPage = handItemSelectManager.getPageNumber();

                    selectMaterialIndex = indexList[0];
                    // Looks up the material master row using the id of the storage item at the
                    // selected index.
                    selectMaterialData = WeaponStrengthMaterialMasterData.Get(UserLegionData.Get().getStorageItem(selectMaterialIndex).id);

                    SkillMasterData.Data selectAddSkillMstData = SkillMasterData.Get(selectMaterialData.addSkillId);

                    bool sameMaterial = false;
                    bool sameAddSkill = false;
                    bool differentAttribute = false;
                    bool differentWeaponType = false;

                    // すでに付与されている？
                    int type = SkillMasterData.Get(WeaponStrengthMaterialMasterData.Get(selectMaterialData.id).addSkillId).type;
                    // Scans the weapon's added skills and stops at the first entry that reuses
                    // this material id or has the same skill type. Per entry the material check
                    // comes first, so an entry matching both sets only sameMaterial. A null list
                    // skips the scan.
                    if (selectWeaponData.addSkillList != null)
                    {
                        for (int i = 0; i < selectWeaponData.addSkillList.Count; i++)
                        {
                            ItemData.AddSkillData data = selectWeaponData.addSkillList[i];

                            if (data.materialId == selectMaterialData.id)
                            {
                                sameMaterial = true;
                                break;
                            }

                            int checkType = SkillMasterData.Get(WeaponStrengthMaterialMasterData.Get(selectWeaponData.addSkillList[i].materialId).addSkillId).type;

                            if (checkType == type)
                            {
                                sameAddSkill = true;
                                break;
                            }
                        }
                    }

                    // 属性が違うか？
                    if (type == SkillTypeDefine.SKILL_TYPE_AT_ATTRIBUTE_SELF_PARAM_UP)
                    {
                        // For this skill type, the skill's first parameter must equal the weapon
                        // master's effectId.
                        if (selectAddSkillMstData.param[0] != selectWeaponMstData.effectId)
                        {
                            differentAttribute = true;
                        }
                    }

                    // 武器タイプが違うか？
                    if (type == SkillTypeDefine.SKILL_TYPE_EQUIP_ALLY_SELF_UP_ATTACK_HIT)
                    {
                        // For this skill type, the skill's first parameter must equal the weapon
                        // master's weaponType.
                        if (selectAddSkillMstData.param[0] != selectWeaponMstData.weaponType)
                        {
                            differentWeaponType = true;
                        }
                    }

                    // Only one error is reported, in this priority order: same material, same
                    // skill type, attribute, weapon type. If none applies, the confirm info opens
                    // after 0.3 s.
                    if (sameMaterial)
                    {
                        setState(State.NO_SAME_MATERIAL);
                    }
                    else if (sameAddSkill)
                    {
                        setState(State.NO_SAME_ADD_SKILL);
                    }
                    else if (differentAttribute)
                    {
                        setState(State.NO_ATTRIBUTE);
                    }
                    else if (differentWeaponType)
                    {
                        setState(State.NO_WEAPON_TYPE);
                    }
                    else
                    {
                        setStateWaitTime(State.ADD_SKILL_INFO, 0.3f);
                    }
                }
            }
        }
        else if (state == State.ADD_SKILL_INFO)
        {
        }
        else if (state == State.ADD_SKILL_DIALOG)
        {
            // Button 0 confirms and starts the connection. Any other button returns to
            // ADD_SKILL_INFO, which refills and reopens the confirm window.
            if (selectWindow.checkFinish() == true)
            {
                if (selectWindow.getSelectButton() == 0)
                {
                    setState(State.ADD_SKILL_CONNECT);
                }
                else
                {
                    setState(State.ADD_SKILL_INFO);
                }
            }
        }
        else if (state == State.ADD_SKILL_CONNECT)
        {
            if (connectObject.checkFinish() == true)
            {
                // Success needs both a connect result of 0 and a result state of 1. Only then are
                // the local changes made on entering ADD_SKILL_CONNECT saved. Otherwise
                // Load(false) is called and the flow closes.
                if (connectObject.getConnectResult() == 0 && connectObject.getResultState() == 1)
                {
                    userStatusWindow2.UpdateText();
                    UserLegionData.Get().Save(true);

                    setState(State.ADD_SKILL_EFFECT);
                }
                else
                {
                    // やりなおし
                    UserLegionData.Get().Load(false);
                    setState(State.CLOSE);
                }
            }
        }
        else if (state == State.ADD_SKILL_EFFECT)
        {
            // A skipped animation still shows the result text in a message window. An unskipped
            // one goes straight to the weapon detail on success, or closes on failure.
            if (weaponAddSkillAnimeWindow.isFinish() == true)
            {
                if (weaponAddSkillAnimeWindow.checkSkip())
                {
                    setState(State.ADD_SKILL_MESSAGE);
                }
                else
                {
                    if (successFlg)
                    {
                        setState(State.ADD_SKILL_RESULT_WEAPON);
                    }
                    else
                    {
                        setState(State.CLOSE);
                    }
                }
            }
        }
        else if (state == State.ADD_SKILL_MESSAGE)
        {
            if (messageWindow.checkFinish() == true)
            {
                if (successFlg)
                {
                    setState(State.ADD_SKILL_RESULT_WEAPON);
                }
                else
                {
                    setState(State.CLOSE);
                }
            }
        }
        else if (state == State.ADD_SKILL_RESULT_WEAPON)
        {
        }
        else if (state == State.NO_MATERIAL)
        {
            // Unlike the other NO_* states, a missing material ends the flow, because there is
            // nothing to select.
            if (messageWindow.checkFinish() == true)
            {
                setState(State.CLOSE);
            }
        }
        else if (state == State.NO_SAME_MATERIAL)
        {
            if (messageWindow.checkFinish() == true)
            {
                setState(State.MATERIAL_SELECT);
            }
        }
        else if (state == State.NO_SAME_ADD_SKILL)
        {
            if (messageWindow.checkFinish() == true)
            {
                setState(State.MATERIAL_SELECT);
            }
        }
        else if (state == State.NO_ATTRIBUTE)
        {
            if (messageWindow.checkFinish() == true)
            {
                setState(State.MATERIAL_SELECT);
            }
        }
        else if (state == State.NO_WEAPON_TYPE)
        {
            if (messageWindow.checkFinish() == true)
            {
                setState(State.MATERIAL_SELECT);
            }
        }
        else if (state == State.CLOSE)
        {
            // Waits the 0.3 s started on entering CLOSE, then returns to NON, which isFinish
            // reports.
            if (waitTime.checkWaitTime() == true)
            {
                setState(State.NON);
            }
        }
        else if (state == State.WAIT_NEXT_STATE)
        {
            // Moves on only after the timer expires. Objects of the earlier state were already
            // torn down when this state was entered.
            if (waitTimeNext.checkWaitTime() == true)
            {
                setState(nextState);
            }
        }
    }
    /// <summary>
    /// Teardown runs for the state being left before the assignment, and setup runs for the new
    /// state after it. The order matters: each branch tests the same state field, and teardown
    /// nulls references that setup checks. Re-entering the same state runs both halves again.
    /// </summary>
    private void setState(State _state)
    {
        if (state == State.OPEN)
        {
        }
        else if (state == State.UNIT_SELECT)
        {
            // Closes the unit selector created on entry. A new one is created each time
            // UNIT_SELECT is entered.
            unitSelectManager.close();

            // The button is cancelled and nulled, so the next state's null check creates a fresh
            // back button.
            if (backButton != null)
            {
                backButton.Cancel();
                backButton = null;
            }

            if (nguiInfoTextObject != null)
            {
                nguiInfoTextObject.close();
                nguiInfoTextObject = null;
            }
        }
        else if (state == State.WEAPON_SELECT)
        {
            // Force-closes the selector only if the user has not already finished with it, for
            // example when leaving through the back button.
            if (handItemSelectManager.isFinish() == false)
            {
                handItemSelectManager.SetClose();
            }

            if (backButton != null)
            {
                backButton.Cancel();
                backButton = null;
            }

            if (nguiInfoTextObject != null)
            {
                nguiInfoTextObject.close();
                nguiInfoTextObject = null;
            }
        }
        else if (state == State.MATERIAL_SELECT)
        {
            if (handItemSelectManager.isFinish() == false)
            {
                handItemSelectManager.SetClose();
            }

            if (backButton != null)
            {
                backButton.Cancel();
                backButton = null;
            }

            if (nguiInfoTextObject != null)
            {
                nguiInfoTextObject.close();
                nguiInfoTextObject = null;
            }
        }
        else if (state == State.ADD_SKILL_INFO)
        {
            // Closes only the info text here. The confirm window is not closed by this method.
            if (nguiInfoTextObject != null)
            {
                nguiInfoTextObject.close();
                nguiInfoTextObject = null;
            }
        }
        else if (state == State.ADD_SKILL_DIALOG)
        {
        }
        else if (state == State.ADD_SKILL_CONNECT)
        {
        }
        else if (state == State.ADD_SKILL_EFFECT)
        {
            // Leaving the effect state restores the smith BGM, which pairs with the theater BGM
            // started when the state is entered.
            GlobalData.Get().soundManager.playBgm(SoundManager.BGM_SMITH, false);
        }
        else if (state == State.ADD_SKILL_MESSAGE)
        {
        }
        else if (state == State.ADD_SKILL_RESULT_WEAPON)
        {
        }
        else if (state == State.NO_MATERIAL)
        {
        }
        else if (state == State.NO_SAME_MATERIAL)
        {
        }
        else if (state == State.NO_SAME_ADD_SKILL)
        {
        }
        else if (state == State.NO_WEAPON_TYPE)
        {
        }
        else if (state == State.CLOSE)
        {
        }
        else if (state == State.WAIT_NEXT_STATE)
        {
        }

        state = _state;

        if (state == State.OPEN)
        {
            // OPEN and CLOSE share the waitTime field, and each sets a 0.3 s timer.
            waitTime = WaitTimeObject.startTime(0.3f);
        }
        else if (state == State.UNIT_SELECT)
        {
            // A new unit selector is created on every entry, and any previous unit choice is
            // cleared.
            unitSelectManager = UnitSelectManager.CreateObject(gameObject, 0, 0, true, false);
            selectUnit = null;

            // A back button that is still alive is reused, so at most one is created here.
            if (backButton == null)
            {
                backButton = CommonButton.CreateObject(gameObject, CommonButton.ButtonTextType.BACK, DefineData.BACK_BUTTON_POS_2.x, DefineData.BACK_BUTTON_POS_2.y, false);
                MyEventListener.Get(backButton.buttonSp.gameObject).onUp = OnButtonBack;
                backButton.Open();
            }

            nguiInfoTextObject = NGUIInfoTextObject.CreateObject(gameObject, "武器を強化するユニットを選択してください");
        }
        else if (state == State.WEAPON_SELECT)
        {
            handItemSelectManager = HandItemSelectManager.CreateObject(gameObject);
            // Passes selectUnit, which is null after the storage choice, matching how Update
            // resolves the weapon index.
            handItemSelectManager.SetOpen(selectUnit);

            if (backButton == null)
            {
                backButton = CommonButton.CreateObject(gameObject, CommonButton.ButtonTextType.BACK, DefineData.BACK_BUTTON_POS_2.x, DefineData.BACK_BUTTON_POS_2.y, false);
                MyEventListener.Get(backButton.buttonSp.gameObject).onUp = OnButtonBack;
                backButton.Open();
            }

            nguiInfoTextObject = NGUIInfoTextObject.CreateObject(gameObject, "強化する武器を選択してください");
        }
        else if (state == State.MATERIAL_SELECT)
        {
            handItemSelectManager = HandItemSelectManager.CreateObject(gameObject);
            // Opens the selector in material mode on the remembered page, with no unit.
            handItemSelectManager.SetOpen(null, HandItemSelectManager.SELECT_TYPE_MATERIAL, itemPage);

            if (backButton == null)
            {
                backButton = CommonButton.CreateObject(gameObject, CommonButton.ButtonTextType.BACK, DefineData.BACK_BUTTON_POS_2.x, DefineData.BACK_BUTTON_POS_2.y, false);
                MyEventListener.Get(backButton.buttonSp.gameObject).onUp = OnButtonBack;
                backButton.Open();
            }

            nguiInfoTextObject = NGUIInfoTextObject.CreateObject(gameObject, "強化に使用する素材を選択してください");
        }
        else if (state == State.ADD_SKILL_INFO)
        {
            // Fills the confirm window with the chosen weapon and material before opening it. Its
            // buttons reach OnEventExec or OnEventClose.
            weaponAddSkillConfirmWindow.SetData(selectWeaponData, selectMaterialData);
            weaponAddSkillConfirmWindow.Open();

            nguiInfoTextObject = NGUIInfoTextObject.CreateObject(gameObject, "武器の強化を行いますか？");
        }
        else if (state == State.ADD_SKILL_DIALOG)
        {
            // The gold path uses fixed text and height 300. The silver path inserts addCost into
            // the text and uses height 280.
            String text = "この武器強化には\n必要素材と";
            if (useGoldFlg){
                text = text + "金塊1個を使用します。\nよろしいでしょうか？";
                selectWindow = SelectWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, text, 300, true);
            }
            else{
                text = text + "銀貨" + selectMaterialData.addCost + "枚を使用します。\nよろしいでしょうか？";
                selectWindow = SelectWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, text, 280, true);
            }

        }
        else if (state == State.ADD_SKILL_CONNECT)
        {
            // The material is removed and silver is paid locally before the server replies. These
            // changes are saved only on a successful connection.
            UserLegionData.Get().deleteStorageItem(selectMaterialIndex);

            if (useGoldFlg == false){
                UserLegionData.Get().payMoneyHand(selectMaterialData.addCost);
            }

            if (userStatusWindow2 != null)
            {
                userStatusWindow2.UpdateText();
            }

            if (useGoldFlg){
                //  失敗確率無視
                successFlg = true;
            }
            else{
                // RandomRange(0, 100) yields an integer from 0 to 99, so success occurs when it is
                // below addSuccess. For example, addSuccess 30 succeeds on 0..29, which is 30%. A
                // value of 100 or more always succeeds, and 0 or less never does.
                if (UnityEngine.Random.RandomRange(0, 100) < selectMaterialData.addSuccess){
                    successFlg = true;
                }
                else{
                    successFlg = false;
                }
            }

            // Stays empty on failure, so add_skill is sent as an empty string.
            String json = String.Empty;

            // 成功していたら付与して倉庫に保存
            if (successFlg){
                JSONObject obj = new JSONObject();

                addSkillMstData = SkillMasterData.Get(selectMaterialData.addSkillId);
                int min1 = selectMaterialData.param_min_1;
                int max1 = selectMaterialData.param_max_1;
                int min2 = selectMaterialData.param_min_2;
                int max2 = selectMaterialData.param_max_2;

                if (useGoldFlg){
                    // Gold raises the minimum to the middle of the range using integer division.
                    // For min 10 and max 20: 10 + 11/2 = 15, so the roll covers 15..20. For min 5
                    // and max 3: 5 + (-1)/2 = 5, which exceeds the max and is clamped to 3.
                    min1 = min1 + ((max1 - min1 + 1) / 2);
                    if (max1 < min1){
                        min1 = max1;
                    }

                    min2 = min2 + ((max2 - min2 + 1) / 2);
                    if (max2 < min2){
                        min2 = max2;
                    }
                }

                // Starts from a copy of the skill master's default parameters. Only the slots
                // named by the material are replaced.
                System.Collections.Generic.List<int> pramList = new System.Collections.Generic.List<int>();
                for (int i = 0; i < addSkillMstData.param.Count; i++){
                    pramList.Add(addSkillMstData.param[i]);
                }

                // param_1 values 1 to 4 choose list slots 0 to 3. Each roll is inclusive of max1
                // because the integer Range upper bound is exclusive. Any other value rolls
                // nothing and adds no field. The skill's param list needs at least as many entries
                // as the chosen slot number.
                if (selectMaterialData.param_1 == 1){
                    pramList[0] = UnityEngine.Random.Range(min1, max1 + 1);
                    obj.AddField("p0", pramList[0]);
                }
                else if (selectMaterialData.param_1 == 2){
                    pramList[1] = UnityEngine.Random.Range(min1, max1 + 1);
                    obj.AddField("p1", pramList[1]);
                }
                else if (selectMaterialData.param_1 == 3){
                    pramList[2] = UnityEngine.Random.Range(min1, max1 + 1);
                    obj.AddField("p2", pramList[2]);
                }
                else if (selectMaterialData.param_1 == 4){
                    pramList[3] = UnityEngine.Random.Range(min1, max1 + 1);
                    obj.AddField("p3", pramList[3]);
                }

                // Same as above for the second range. If param_2 names the same slot as param_1,
                // this roll overwrites the list value.
                if (selectMaterialData.param_2 == 1){
                    pramList[0] = UnityEngine.Random.Range(min2, max2 + 1);
                    obj.AddField("p0", pramList[0]);
                }
                else if (selectMaterialData.param_2 == 2){
                    pramList[1] = UnityEngine.Random.Range(min2, max2 + 1);
                    obj.AddField("p1", pramList[1]);
                }
                else if (selectMaterialData.param_2 == 3){
                    pramList[2] = UnityEngine.Random.Range(min2, max2 + 1);
                    obj.AddField("p2", pramList[2]);
                }
                else if (selectMaterialData.param_2 == 4){
                    pramList[3] = UnityEngine.Random.Range(min2, max2 + 1);
                    obj.AddField("p3", pramList[3]);
                }

                // The new skill entry is attached to the weapon locally, before the connection
                // result is known.
                addSkillData = new ItemData.AddSkillData();
                addSkillData.materialId = selectMaterialData.id;
                addSkillData.id = selectMaterialData.addSkillId;
                addSkillData.param = pramList;
                addSkillData.addSkillFlag = true;
                selectWeaponData.addSkillData(addSkillData);

                // 最大所持数を増やすスキルなら所持数をあげておく
                if (addSkillMstData.type == SkillTypeDefine.SKILL_TYPE_ADD_DURABILITY_MAX)
                {
                    // For the durability-max skill type, the weapon's count is set to its new
                    // maximum right away.
                    selectWeaponData.number = ItemData.getItemNumberMax(selectWeaponData);
                }

                // Holds only the rolled fields, for example {"p0":15} when param_1 is 1 and the
                // roll was 15.
                json = obj.print();
            }

            // The request encodes result as 1 for success or 2 for failure, and used_gold_flg as 1
            // or 0. Price is sent as addCost even when gold was used.
            connectObject = ConnectObject.createObject(gameObject, ConnectObject.CONNECT_ID_EXEC_WEAPON_STRENGTH, null, null, false);
            System.Collections.Generic.Dictionary<String, System.Object> dic = new System.Collections.Generic.Dictionary<String, System.Object>();
            dic.Add("result", successFlg ? 1 : 2);
            dic.Add("price", selectMaterialData.addCost);
            dic.Add("used_gold_flg", useGoldFlg ? 1 : 0);
            dic.Add("weapon_id", selectWeaponData.id);
            dic.Add("material_id", selectMaterialData.id);
            dic.Add("add_skill", json);
            connectObject.dicSendParam = dic;
        }
        else if (state == State.ADD_SKILL_EFFECT)
        {
            // The next material list opens on page 0.
            itemPage = 0;
            GlobalData.Get().soundManager.playBgm(SoundManager.BGM_DALTON_THEATER, false);

            if (successFlg){
                resultText = "武器の強化に成功した！\n\n";

                // 付与した効果の情報
                resultText = resultText + "付与スキル： " + addSkillMstData.name + "\n";
                // The skill description is filled in with the rolled parameters, not the master
                // defaults.
                resultText = resultText + SkillMasterData.conbertSkillInfo(addSkillMstData.info, addSkillData.param);
            }
            else{
                resultText = "武器の強化に失敗した……";
            }

            // 強化エフェクト
            weaponAddSkillAnimeWindow.SetStart(selectWeaponData.id, selectMaterialData.id, "" + selectMaterialData.addSuccess, resultText, successFlg, useGoldFlg);
        }
        else if (state == State.ADD_SKILL_MESSAGE)
        {
            // Reuses the text built for the animation. The window height is sized for 7 lines.
            messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, resultText, MessageWindow.getHeight(7));
            messageWindow.setFontSize(24);
            messageWindow.setTextWidth(530);
        }
        else if (state == State.ADD_SKILL_RESULT_WEAPON)
        {
            weaponDetailWindow = WeaponDetailWindow.CreateObject(true, false);
            weaponDetailWindow.SetData(selectWeaponData);

            // 付与したスキルのインデックスセット
            int index = 0;
            // Counts the master skills with an id above 0, then adds the added-skill count minus
            // 1. For example, 2 master skills and 1 added skill give index 2, the slot of the
            // newest entry appended above.
            WeaponMasterData.Data data = WeaponMasterData.Get(selectWeaponData.id);
            if (0 < data.skillId_1){
                ++index;
            }
            if (0 < data.skillId_2){
                ++index;
            }
            if (0 < data.skillId_3){
                ++index;
            }
            if (0 < data.skillId_4){
                ++index;
            }
            if (selectWeaponData.addSkillList != null) {
                index = index + selectWeaponData.addSkillList.Count - 1;
            }
            weaponDetailWindow.setSkillNew(index);

            weaponDetailWindow.SetStart();
            // Closing the detail window is the only way out of ADD_SKILL_RESULT_WEAPON, because
            // Update does nothing in that state.
            weaponDetailWindow.onFinish += () =>
            {
                setState(State.CLOSE);
            };
        }
        else if (state == State.NO_MATERIAL)
        {
            // Fixed height of 180, unlike the other messages, which use getHeight(2).
            messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "倉庫に強化可能な素材がありません。", 180);
        }
        else if (state == State.NO_SAME_MATERIAL)
        {
            messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "すでにその素材では強化されています。\n※同じ素材で強化することはできません", MessageWindow.getHeight(2));
        }
        else if (state == State.NO_SAME_ADD_SKILL)
        {
            messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "すでにその効果では強化されています。\n※同じ効果で強化することはできません", MessageWindow.getHeight(2));
        }
        else if (state == State.NO_ATTRIBUTE)
        {
            messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "付与するスキルと\n武器の属性が違います。", MessageWindow.getHeight(2));
        }
        else if (state == State.NO_WEAPON_TYPE)
        {
            messageWindow = MessageWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "付与するスキルと\n武器のタイプが違います。", MessageWindow.getHeight(2));
        }
        else if (state == State.CLOSE)
        {
            // Restarts the shared timer. Update moves to NON only after it expires.
            waitTime = WaitTimeObject.startTime(0.3f);
        }
        else if (state == State.WAIT_NEXT_STATE)
        {
        }
    }

    /// <summary>
    /// Entry point. The flow begins with the 0.3 s OPEN wait before checking materials.
    /// </summary>
    public void open()
    {
        setState(State.OPEN);
    }
    /// <summary>
    /// Returns true only in NON, which includes the time before open is first called.
    /// </summary>
    public bool isFinish()
    {
        if (state == State.NON)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Cancels the back button first, so the teardown in setState finds it null. Each selection
    /// state then steps back one level: unit selection closes the flow, weapon selection returns to
    /// units, and material selection returns to weapons. In any other state the press only plays
    /// the sound and removes the button.
    /// </summary>
    private void OnButtonBack(GameObject _go)
    {
        if (GlobalData.Get().soundManager != null)
        {
            GlobalData.Get().soundManager.playSe(SoundManager.SE_CANCEL, 0, 0, 1, 0, 0);
        }

        if (backButton != null)
        {
            backButton.Cancel();
            backButton = null;
        }

        if (state == State.UNIT_SELECT)
        {
            setState(State.CLOSE);
        }
        else if (state == State.WEAPON_SELECT)
        {
            setStateWaitTime(State.UNIT_SELECT, 0.3f);
        }
        else if (state == State.MATERIAL_SELECT)
        {
            // Remembers the material page, so coming forward again reopens it.
            itemPage = handItemSelectManager.getPageNumber();
            setStateWaitTime(State.WEAPON_SELECT, 0.3f);
        }
    }


    /// <summary>
    /// nextState and the timer are set before setState. That call tears down the current state's
    /// objects immediately, and Update moves on once the timer expires.
    /// </summary>
    private void setStateWaitTime(State _state, float _waitTime)
    {
        nextState = _state;
        waitTimeNext = WaitTimeObject.startTime(_waitTime);
        setState(State.WAIT_NEXT_STATE);
    }


    /// <summary>
    /// Called by the confirm window with the payment choice, which later decides cost, guaranteed
    /// success and parameter ranges. The dialog opens after 0.5 s.
    /// </summary>
    public void OnEventExec(bool _useGoldFlg)
    {
        useGoldFlg = _useGoldFlg;
        setStateWaitTime(State.ADD_SKILL_DIALOG, 0.5f);
    }
    /// <summary>
    /// Called when the confirm window is dismissed. The flow returns to material selection after
    /// 0.5 s on the remembered page.
    /// </summary>
    public void OnEventClose()
    {
        setStateWaitTime(State.MATERIAL_SELECT, 0.5f);
    }
}
