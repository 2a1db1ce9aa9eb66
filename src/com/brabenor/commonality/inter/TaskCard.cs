/*
 * Renders one task entry from a PayloadTaskInfo.Task: name, description, a row of level sprites,
 * reward icon and amount, a progress bar and a claim button. SetTaskCard fills every part and
 * stores the task id. Clicking the card or its button then calls the callback given to
 * RegisterOkBtn with that id.
 */
using UnityEngine;
using com.brabenor.commonality.protocol;

namespace com.brabenor.commonality.inter
{
public class TaskCard : MonoBehaviour
{
	public UILabel m_labelName;					//任务名
	public UILabel m_labelDescri;				//任务的描述
	public UISprite[] m_spirteStar;	//任务完成难度的星星
	public UISprite m_spriteAward_s;			//奖励的高亮类别图片
	public UISprite m_spriteAward_b;			//奖励的类别图片
	public UILabel m_labelAward;				//奖励的数量
	public UILabel m_labelSlider;				//任务进度的文本
	public UISprite m_spriteSlider;				//任务进度条
	public GameObject m_okBtn;					//完成任务的按钮,默认不激活
    public UILabel m_labelAct;                  //显示当前任务的福利值

    [SerializeField]
    private GameObject m_slider;
    [SerializeField]
    private UISprite m_get;				//已领取图片

	//每个任务卡携带的参数
	private System.Action<string> m_okFun;
	private string m_taskID;

    private TaskUIView task;
	
	public void Awake()
	{
		// The button and the whole card both trigger the same handler, which does nothing until
		// RegisterOkBtn supplies a callback.
		UIEventListener.Get(m_okBtn).onClick = OnClickOKBtn;
		UIEventListener.Get(gameObject).onClick = OnClickOKBtn;
	}
	
	public void SetTaskCard(PayloadTaskInfo.Task taskInfo)
	{
		m_labelName.text = taskInfo.name;
		m_labelDescri.text = taskInfo.desc;
		for(int i = 0; i < m_spirteStar.Length; i ++)
		{
			// Sprite i gets rw-4 when i+1 is below level, or when it equals level with a nonzero
			// state. For three sprites, level 2 with state 0 gives rw-4, rw-5, rw-5, and state 1
			// gives rw-4, rw-4, rw-5.
			if( i+1 < taskInfo.level || (i+1 == taskInfo.level && taskInfo.state != 0 )  )
			{
				m_spirteStar[i].spriteName = "rw-4";
			}
			else
			{
				m_spirteStar[i].spriteName = "rw-5";
			}
		}

        SetAwardTypeSprite(taskInfo.bonus_type, taskInfo.id);

		m_labelAward.text = taskInfo.bonus.ToString();
		m_labelSlider.text = taskInfo.count + "/" + taskInfo.goal;
		// Fill is count divided by goal, so 3 of 10 gives 0.3; a goal of 0 gives 0 instead of
		// dividing by zero.
		m_spriteSlider.fillAmount = taskInfo.goal > 0 ? ((float)taskInfo.count / (float)taskInfo.goal) : 0f;
		
		// State 1 shows the claim button and hides the bar and its text. Any other state hides the
		// button and shows the progress.
		bool isGet = taskInfo.state == 1;		//完成任务进度条满了，未领奖						
		m_okBtn.SetActive(isGet);
		m_slider.gameObject.SetActive(true);
		m_get.gameObject.SetActive(false);
        m_spriteSlider.transform.parent.gameObject.SetActive(!isGet);	//避免薄不见心不烦bug的，还是纠正一下任务进度条。
        m_labelSlider.gameObject.SetActive (!isGet);		
		
		//写入任务数据
		
		m_taskID = taskInfo.id;

        m_labelAct.text = taskInfo.act.ToString();
		
		//已领取的情况
		if(taskInfo.state == 2 && taskInfo.level == 3)
		{
			m_labelSlider.gameObject.SetActive(false);
			m_slider.SetActive(false);
			m_okBtn.SetActive(false);
			m_get.gameObject.SetActive(true);
		}
		
		
		SetAwardPosition();
		
	}
	
	/**
	 * 按照图片进行调节奖励图片和奖励文字的位置
	 **/
	private void SetAwardPosition()
	{
		// Centres icon, gap and label around x 0. With an icon 40 wide at scale 1, a label 50 wide
		// and a gap of 2, the icon x is -46 and the label x is -4.
		if(m_labelAward && m_spriteAward_s)
		{
			Transform trs = m_spriteAward_s.transform;
			Vector3 pos_icon = trs.localPosition;
			Vector3 pos_label = m_labelAward.transform.localPosition;
			
			float a_interval = 2 ;

			pos_icon.x = -(m_spriteAward_s.width * trs.localScale.x + m_labelAward.width + a_interval) * 0.5f;
			pos_label.x = pos_icon.x + (m_spriteAward_s.width *  trs.localScale.x + a_interval );
			
			trs.localPosition = pos_icon;
			m_labelAward.transform.localPosition = pos_label;
		}
	}

    /// <summary>
    /// 设置奖励类型的图片
    /// </summary>
    /// <param name="bonus_type"></param>
    /// <param name="id"></param>
    private void SetAwardTypeSprite(int bonus_type, string id)
    {
        // Unknown bonus types or ids leave the sprite name empty.
        string spriteNameS = string.Empty;
        string spriteNameB = string.Empty;

    //  奖励图片类型
        switch (bonus_type)
        {
            case (int)PayloadTaskInfo.Task.BONUS_TYPE.BONUS_TYPE_COIN:  //金币
                spriteNameS = "gy_10";
                break;
            case (int)PayloadTaskInfo.Task.BONUS_TYPE.BONUS_TYPE_DIAMOND:   //钻石
                spriteNameS = "gy_25";
                break;
            case (int)PayloadTaskInfo.Task.BONUS_TYPE.BONUS_TYPE_LONGJING://龙晶
                spriteNameS = "gy_27";
                break;
            default:
                break;
        }


    //  任务达成图片类型
        switch (id)
        {
            case "t_fish":  //炮倍达成
                spriteNameB = "rw_fish";
                break;
            case "t_coupon":    //优惠券获得
                spriteNameB = "rw_bonus";
                break;
            case "t_money":     //金币达成
                spriteNameB = "rw_coin";
                break;
            case "t_pay":       //充值完成
                spriteNameB = "rw_pay";
                break;
            default:
                break;
        }

    //  设置图片类型

        if(m_spriteAward_s)
            m_spriteAward_s.spriteName = spriteNameS;

        if(m_spriteAward_b)
            m_spriteAward_b.spriteName = spriteNameB;
    }
	
	public void OnClickOKBtn(GameObject obj)
	{
		if(m_okFun != null)
		{
			m_okFun(m_taskID);
		}
	}
	
	//给任务卡加上点击的回调函数
	public void RegisterOkBtn(System.Action<string> fun)
	{
		m_okFun = fun;
	}
	
	public string taskID
	{
		get
		{
			return m_taskID;
		}
	}

}
}
