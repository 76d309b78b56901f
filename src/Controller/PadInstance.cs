/*
 * Turns one pad's raw button ids into the eight action flags through its binding. It keeps this
 * frame's and last frame's flags so that new presses can be found. Update must run once per frame
 * before GetState or GetPressed. A second call in the same frame makes both states equal and loses
 * presses.
 */
namespace JumpKing.Controller
{
	internal class PadInstance
	{
		public bool IsValid
		{
			get
			{
				return this._valid;
			}
		}

		public void Invalidate()
		{
			this._valid = false;
		}

		public bool IsConnected
		{
			get
			{
				return this.m_pad.IsConnected();
			}
		}

		private bool _valid = true;

		private IPad m_pad;
		private PadBinding m_binding;

		private PadState current_state;
		private PadState last_state;

		public PadInstance(IPad p_pad)
		{
			this.m_pad = p_pad;

			this.m_binding = p_pad.GetDefaultBind();
		}

		public PadInstance(IPad p_pad, PadBinding p_binding)
		{
			this.m_pad = p_pad;
			this.m_binding = p_binding;
		}

		public PadBinding GetBind()
		{
			return this.m_binding;
		}

		public void SetBind(PadBinding p_bind)
		{
			this.m_binding = p_bind;
		}

		public IPad GetPad()
		{
			return this.m_pad;
		}

		public void Update()
		{
			this.last_state = this.current_state;
			this.current_state = this.GetPadState();
		}

		public PadState GetState()
		{
			return this.current_state;
		}

		/// <summary>
		/// A flag is set only on the frame it goes from released to held. For the frames released,
		/// held, held, only the second reports true.
		/// </summary>
		public PadState GetPressed()
		{
			return new PadState
			{
				up = (!this.last_state.up && this.current_state.up),
				left = (!this.last_state.left && this.current_state.left),
				right = (!this.last_state.right && this.current_state.right),
				down = (!this.last_state.down && this.current_state.down),
				jump = (!this.last_state.jump && this.current_state.jump),
				pause = (!this.last_state.pause && this.current_state.pause),
				confirm = (!this.last_state.confirm && this.current_state.confirm),
				cancel = (!this.last_state.cancel && this.current_state.cancel)
			};
		}

		/// <summary>
		/// Both early returns report everything released. A button still held when the window
		/// regains focus therefore counts as a new press on that frame.
		/// </summary>
		private PadState GetPadState()
		{
			if (this.GetBind().disabled)
			{
				return default(PadState);
			}

			if (Game1.instance.IsActive == false)
			{
				return default(PadState);
			}

			int[] pressed = this.m_pad.GetPressedButtons();

			return new PadState
			{
				up =    IsPressed(pressed, this.m_binding.up),
				left =  IsPressed(pressed, this.m_binding.left),
				right = IsPressed(pressed, this.m_binding.right),
				down =  IsPressed(pressed, this.m_binding.down),
				jump =  IsPressed(pressed, this.m_binding.jump),
				pause = IsPressed(pressed, this.m_binding.pause),
				confirm = IsPressed(pressed, this.m_binding.confirm),
				cancel = IsPressed(pressed, this.m_binding.cancel)
	        };
		}

		/// <summary>
		/// True when any pressed id appears among the bound ids. An empty binding never matches.
		/// </summary>
		private bool IsPressed(int[] pressed, int[] bind)
		{
			foreach(int i in pressed)
			{
				foreach(int j in bind)
				{
					if(i == j)
					{
						return true;
					}
				}
			}

			return false;
		}
    }
}
