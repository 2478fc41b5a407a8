/*
 * Runs a one-shot delayed callback on the WPF dispatcher thread: set Intervel, call Start, and
 * after that delay the timer stops itself and raises Delayed_Worker once.
 */
using System;
using System.Windows.Threading;

namespace WelneNia
{
    public class Delay_Executer
    {
        DispatcherTimer Delaying_Timer = new DispatcherTimer();
        
        
        TimeSpan Delay_Time;
        public Delay_Executer()
        {
            Delay_Time = new TimeSpan();
        }

        public TimeSpan Intervel
        {
            set
            {
                this.Delay_Time = value;
            }
            get
            {
                return Delay_Time;
            }
        }
        public void Start()
        {
            this.Delaying_Timer.Interval = this.Intervel;
            // Removing the handler before adding it keeps a single tick handler attached, so
            // calling Start repeatedly does not raise Delayed_Worker several times per tick.
            this.Delaying_Timer.Tick -= new EventHandler(Delaying_Timer_Tick);
            this.Delaying_Timer.Tick += new EventHandler(Delaying_Timer_Tick);
            this.Delaying_Timer.Start();
        }

        public event EventHandler Delayed_Worker;
        private void Delaying_Timer_Tick(object sender, EventArgs e)
        {
            Delaying_Timer.Stop();

            if (Delayed_Worker != null)
                Delayed_Worker(this, e);

        }
    }
}
