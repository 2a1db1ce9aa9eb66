/*
 * A scrolling marquee. InsertText queues messages only while the global exchange switch is on, up
 * to 100; once the queue is full, new ones are dropped. Whenever nothing is playing, the next
 * message is dequeued and scrolled leftward across the clip panel loop_count times. Each pass
 * starts just past the panel's right edge and ends once the label has fully left past the left
 * edge; then the object hides unless another message is waiting. Update only runs while this
 * object is active, so playback after a hide is restarted from InsertText.
 */
using UnityEngine;
using System.Collections;

namespace com.brabenor.ui {
	public class UIRollScreen : MonoBehaviour {
		[SerializeField] private UILabel label_text;
		[SerializeField] private int loop_count = 1;
		[SerializeField] private float out_offset = 10;
		[SerializeField] private float move_speed;
		[SerializeField] private UIPanel panel_clip;
		private	GameObject go;
		private int curr_loop;
		private Vector4 clip_rect;
		private float curr_offset;
		private int text_width;
		private Queue message=new Queue();
		
		public void HideRollScreen()
		{
			isPlay = false;
			if(message != null){
				message.Clear();
			}
			if (go) {
				go.SetActive(false);
			}
		}
		
		private int max_message_num=100; //队列最大队列数
		
		public void InsertText(string text)
		{
			if(GlobalObject.g_switch.exchange_switch == true){
				
				// 当队列 主动丢弃新来的消息
				if(message.Count < max_message_num){
					com.brabenor.tool.TestTool.LogWarning("tag_global", "---InsertText--------text = " + text);
					text = text.Replace("\n", string.Empty);
					message.Enqueue(text);
				}
				UpdateMessage();
			}

		}
		
		private bool isPlay = false;
		private void ShowText(string text)
		{
			try {
				go.SetActive(true);
				isPlay = true;
				curr_loop = loop_count;
				label_text.text = text;
				text_width = label_text.width;
				// With the left pivot set in Awake, this is the label's left edge: clip x 0, width
				// 400 and out_offset 10 start it at 210.
				curr_offset = clip_rect.x + clip_rect.z * 0.5f + out_offset;
				label_text.transform.localPosition = new Vector3(curr_offset, 0, 0);
			}
			catch(System.Exception ex) {
				com.brabenor.tool.TestTool.LogWarning("tag_global", ex + "---ShowText--------text = " + text);
			}
		}
		
		private string DequeueText()
		{
			return message.Dequeue() as string;
		}
		
		// Use this for initialization
		void Awake () {
			if (go == null) {
				go = gameObject;
			}
			go.SetActive(false);
			clip_rect = panel_clip.baseClipRegion;
			com.brabenor.tool.TestTool.Log("Start Rect:" + clip_rect);
			label_text.pivot = UIWidget.Pivot.Left;
			label_text.alignment = NGUIText.Alignment.Left;
			// Overrides any move_speed set in the Inspector.
			move_speed=GlobalObject.rollscreen_move;
		}
		
		public void SetLoopCount(int loop) {
			loop_count = loop;
		}
		
		public void SetMoveSpeed(float speed)
		{
			move_speed=speed;
		}
		
		private void UpdatePostion()
		{
			label_text.transform.localPosition = new Vector3(curr_offset, 0, 0);
			
		}
		
		private void UpdateMessage()
		{
			if (message.Count > 0) {
				if(!isPlay)
				{
					
					ShowText(DequeueText());
				}
				
			}
		}
		
		void Update () {
			curr_offset -= move_speed * Time.deltaTime;
			// With that clip and a 300-wide label, the pass ends below -510, which is when the
			// label's right end has passed -210.
			if (curr_offset < clip_rect.x - clip_rect.z * 0.5f - text_width - out_offset) {
				curr_offset = clip_rect.x + clip_rect.z * 0.5f + out_offset;
				curr_loop --;
				if (curr_loop <= 0) {
					// UpdateMessage, called just after this, sees isPlay false and can start the
					// next queued message in the same frame, reactivating the object.
					isPlay = false;
					go.SetActive(false);
				}
			}
			UpdateMessage();
			UpdatePostion();
		}
	}
}
