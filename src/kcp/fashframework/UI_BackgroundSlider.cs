namespace kcp.fashframework
{ 



} 
