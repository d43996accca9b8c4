/*
 * Collects the idx1 entries for one group of chunks, at most fps video entries and 120 audio
 * entries, and flushes them through an idx1ChunkWriter. When asked to reset for fps, it repeats
 * video entries so the flushed group holds exactly fps video entries, padding a short capture up
 * to the nominal frame count. Each flush empties the buffer for the next group.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace IPSurveillance.Export{
    public class AVIIndexItem{
        public int ckid;
        public int dwFlags;
        public int dwChunkOffset;
        public int dwChunkSize;
    }

    public class AVIIndexItemGroupMaker{
        private const int LIMIT_AUDIO_COUNT=120;

        private List<AVIIndexItem> items;
        private int fps;
        private int videoCount;
        private int audioCount;
        private int ckidVideo;

        /// <summary>
        /// Rejects an fps outside 1 to 30 with ArgumentOutOfRangeException.
        /// </summary>
        public AVIIndexItemGroupMaker(int fps){
            if(fps <1 || fps >30)
                throw new ArgumentOutOfRangeException();
            this.fps=fps;
            items=new List<AVIIndexItem>();
        }

        /// <summary>
        /// Count of Video
        /// </summary>
        /// <returns></returns>
        public int CountOfVideoItem(){
            return this.videoCount;
        }
        /// <summary>
        /// Count of Audio
        /// </summary>
        /// <returns></returns>
        public int CountOfAudioItem(){
            return this.audioCount;
        }

        public int MaxAudioCount(){
            return LIMIT_AUDIO_COUNT;
        }

        public bool AddVideoFrameIdx(AVIIndexItem item){
            if(this.videoCount==this.fps || item==null)
                return false;
            // The first video entry's ckid marks which buffered entries are video; every entry
            // with another ckid is treated as audio when padding.
            if(ckidVideo==0)
                ckidVideo=item.ckid;
            items.Add(item);
            this.videoCount++;
            return true;
        }
        public bool AddAudioFrameIdx(AVIIndexItem item){
            if(this.audioCount==LIMIT_AUDIO_COUNT || item==null)
                return false;
            items.Add(item);
            this.audioCount++;
            return true;
        }
        
        /// <summary>
        /// The plain path writes entries as buffered; it is also taken when no video was added,
        /// since padding would otherwise divide by zero.
        /// </summary>
        public void WriteToIdxStream(idx1ChunkWriter writer,Stream idxStream,bool needResetIndexsForFps){
            if(!needResetIndexsForFps || videoCount==0){
                foreach(AVIIndexItem item in items){
                    writer.WriteIndexData(idxStream,item);       
                }
            }else{
                // Spreads fps slots over the video entries: the first rmd entries get seg+1 copies
                // and the rest get seg copies. Example: fps 25 and 10 videos give seg 2 and rmd 5,
                // so 5x3 + 5x2 = 25 slots, plus each audio entry once in its original place.
                int seg=fps/videoCount;
                int rmd=fps % videoCount;
                int len=fps+audioCount;
                AVIIndexItem[] items2=new AVIIndexItem[len];

                int x=0;
                int segR=rmd;
                int segA=seg+1;
                int segN=seg;
                int idxR=0;

               for(int i=0;i<this.items.Count;i++){
                    if(this.items[i].ckid==this.ckidVideo){
                        if(idxR<segR){
                            for(int j=0;j<segA;j++)
                                items2[x++]=this.items[i];
                        }else {
                            for(int j=0;j<segN;j++)
                                items2[x++]=this.items[i];
                        }
                        idxR++;
                    }else
                        items2[x++]=this.items[i];
                }
               
                for(int i=0;i<items2.Length;i++){
                    writer.WriteIndexData(idxStream,items2[i]); 
                }
            }
            // Resets the counts and ckidVideo so the next group starts empty.
            items.Clear();
            this.videoCount=0;
            this.audioCount=0;
            this.ckidVideo=0;
        }

    }
}
